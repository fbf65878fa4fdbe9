using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = System.Array;

[Serializable]
public class CameraController : MonoBehaviour {
	public Camera[] cameras;    //0 closest, cameras.Length far away
	Camera near;
	Camera far;
	public float step = 1;
	public float smoothness = 0.00005f;		//to avoid large frame drops because of lag, jumping zoom
	public float average = 0.5f;
	float percentage;
	float newPercentage;
	[NonSerialized]
    public static float playerPercentage;
    
    [NonSerialized]
    public static bool NOCAMERACOLLISION = true;

    float minPercentageDiff = 0.00001f;
    float cameraCountOffset;
    float cameraCountFix;
    Camera cam;
    
    Vector3 cameraPosOffset;
    Vector3 cameraRotOffset;
    
    bool fixedByCollition;
    
    bool scripted;
    Vector3 realPos;
    Quaternion realRot;
    float realFov;
    
    Boolean moving;
    float movingTimeTotal;
    float movingTimeCurrent;
    Vector3 movingPositionFirst;
    Vector3 movingPositionLast;
    Vector3 movingRotationFirst;
    
    float cameraMoveTime;
    float cameraMoveTimeStep;
    Vector3 cameraLocalPosOriginal;
    
    
    public float camOffX;
    
	
    [NonSerialized]
    static CameraController self;

    public virtual void CameraScript()
    {
        scripted = false;
        fixedByCollition = false;
    }

	public static float getPercentage()
	{
		return self.percentage;
	}
	
	public static void setPercentage(float val)
	{
		if(val > 1) val = 1; else if(val < 0) val = 0;
		self.newPercentage = val;
	}
	
	public static Camera getCamera()
	{
		return self.cam;
	}

	// Use this for initialization
	public virtual void Awake (){
		percentage = average;
		playerPercentage = percentage;
		
		newPercentage = playerPercentage;
		percentage -= minPercentageDiff / 2;
		cameraCountFix = 1f / (cameras.Length - 1);
		cam = (Camera)GetComponent(typeof(Camera));
		
		cameraPosOffset = cam.transform.localPosition;
		cameraRotOffset = cam.transform.eulerAngles;

	}
	
	// Update is called once per frame
	public virtual void LateUpdate (){
		self = this;
		if(scripted)
		{
		    if(moving)
		    {
		        //camera hass to move somewhere
                float tmpx = RuntimeServices.UnboxSingle(SymeriaUtils.easeOutQuad(movingTimeCurrent,movingPositionFirst.x, movingPositionLast.x,movingTimeTotal));
                transform.position = new Vector3(tmpx, transform.position.y, transform.position.z);
                float tmpy = RuntimeServices.UnboxSingle(SymeriaUtils.easeOutQuad(movingTimeCurrent,movingPositionFirst.y, movingPositionLast.y,movingTimeTotal));
                transform.position = new Vector3(transform.position.x,tmpy,transform.position.z);
                float tmpz = RuntimeServices.UnboxSingle(SymeriaUtils.easeOutQuad(movingTimeCurrent,movingPositionFirst.z, movingPositionLast.z,movingTimeTotal));
                transform.position = new Vector3(transform.position.x, transform.position.y, tmpz);
                
                Vector3 tmpRot = new Vector3(RuntimeServices.UnboxSingle(SymeriaUtils.easeOutQuad(movingTimeCurrent,movingRotationFirst.x,cameraRotOffset.x,movingTimeTotal)),
                                                     RuntimeServices.UnboxSingle(SymeriaUtils.easeOutQuad(movingTimeCurrent,movingRotationFirst.y,cameraRotOffset.y,movingTimeTotal)),
                                                     RuntimeServices.UnboxSingle(SymeriaUtils.easeOutQuad(movingTimeCurrent,movingRotationFirst.z,cameraRotOffset.z,movingTimeTotal)));
                 transform.eulerAngles = tmpRot;
                                                                                                                          
                movingTimeCurrent += Time.deltaTime;
                if(movingTimeCurrent > movingTimeTotal) moving = false;
		    }
            //do nothing to percentages, etc... because camera is on a special non editable mode
		}else
		{
            Boolean wasColliding = false;

            //check for closer camera because of world collition
            if(checkCamCollisionWithWorld())   //check now if new position affects to new camera - we use this camera pos cos percentage not changed yet
            {
                    wasColliding = true;
                    fixedByCollition = true;
                    //note, cant extend playerPercentage because we will jump from old camera to new one
                    newPercentage = percentage-0.017f; //0.017 because is the interpolation step between percentage and newpercentage in update
                    if(newPercentage < 0) newPercentage = 0; else if(newPercentage > 1) newPercentage = 1;
            }else
            {
		        wasColliding = false;
    		    float scroll = Input.GetAxisRaw("Mouse ScrollWheel");
    		    if(Input.GetKey("a")) {playerPercentage += 0.05f; newPercentage = playerPercentage;}
    		    if(Input.GetKey("z")) {playerPercentage -= 0.05f; newPercentage = playerPercentage;}
    		    if(scroll != 0) {playerPercentage -= scroll*step;newPercentage = playerPercentage;}
    		    if(playerPercentage < 0) {playerPercentage=0;newPercentage = playerPercentage;}else if(playerPercentage > 1) {playerPercentage=1;newPercentage = playerPercentage;}


    		    if(fixedByCollition)
                {
                    fixedByCollition = false;
                    newPercentage = playerPercentage;
    		    }
            }

		    float perDiff = newPercentage - percentage;
		    if(perDiff != 0)
		    {
    		    //fix for lag, add maxim and minim velocity increment for changing, in other way, if vieweing from high z angle, a lag
    		    //generates incoherent jump, and if not fixed, there is a change of been on in-better-part of a module, an left there
    		    if(perDiff > 0 && perDiff < minPercentageDiff) perDiff = minPercentageDiff; else if(perDiff < 0 && perDiff > -minPercentageDiff) perDiff = -minPercentageDiff;
    		         		      
    		     float per = percentage + perDiff * smoothness;
    		    //find to cameras involved in this transition
    		    int cam = Mathf.Clamp(Mathf.FloorToInt( per * (cameras.Length-1) ), 0, cameras.Length-2);
		        near = cameras[cam];
                far = cameras[cam+1];
                //control for posible percentgage outside camera range
                cameraCountOffset = cam * cameraCountFix;

    		    if(updateZoom(per, wasColliding))  //if no problem on updaing, accept values, else forget new values, camera has been fixed
    		        percentage = per;
		    }
		    
		    
		    //handle move camera style for cinematic
		    if(cameraMoveTime > 0)
		    {
		        cameraMoveTimeStep += Time.deltaTime;
		        if(cameraMoveTimeStep >= 0.035f) ShakeCameraMove();
                cameraMoveTime -= Time.deltaTime;
		        
		    }
		    
		}

	}
	
	
	public virtual Boolean checkCamCollisionWithWorld()
	{
		return checkCamCollisionWithWorld(transform.position);
	}

    public virtual bool checkCamCollisionWithWorld(Vector3 cameraPos)
    {
        bool hit;
        if(NOCAMERACOLLISION) return false;
             Vector3 outCameraCenter = cameraPos;

            Vector3 rayDir = transform.parent.transform.position - outCameraCenter + new Vector3(0,1.2f,0);
            var mag = Mathf.Sqrt( rayDir.x * rayDir.x + rayDir.y * rayDir.y + rayDir.z * rayDir.z ); // Mathf.Sqrt OR rayDir.magnitude
              rayDir = new Vector3(rayDir.x/mag, rayDir.y/mag, rayDir.z/mag);

              //move outCameraCenter forward by near plane to avoid security
              float nearClip =cam.nearClipPlane;
              Vector3 nvector = new Vector3(nearClip*rayDir.x, nearClip*rayDir.y, nearClip*rayDir.z); 
    		outCameraCenter += nvector;

              rayDir = transform.parent.transform.position - outCameraCenter - rayDir;
              mag = Mathf.Sqrt( rayDir.x * rayDir.x + rayDir.y * rayDir.y + rayDir.z * rayDir.z ); // Mathf.Sqrt OR rayDir.magnitude
         hit = Physics.Raycast(outCameraCenter, rayDir, mag, 1 << LayerMask.NameToLayer("CameraCollider") );
                    	return hit;
    }

    //percentage between 0 and 1, the mix between the two nearest cameras
    public virtual Boolean updateZoom(float percentage, Boolean wasColliding)
    {
        Vector3 pos = new Vector3(interpolate(percentage, near.transform.position.x, far.transform.position.x)-camOffX,
                                  interpolate(percentage, near.transform.position.y, far.transform.position.y),
                                  interpolate(percentage, near.transform.position.z, far.transform.position.z));

        //before update camera, check there wont be collisions now (world collition)   --         This only happens if not used scriptManual to mouse scroll
                if(!wasColliding && checkCamCollisionWithWorld(pos))   //check now if new position affects to new camera - we use this camera pos cos percentage not changed yet
                {
                    return false;
                }

		transform.position = pos;
        Vector3 rot = new Vector3(interpolate(percentage, near.transform.rotation.eulerAngles.x, far.transform.rotation.eulerAngles.x),
                                  interpolate(percentage, near.transform.rotation.eulerAngles.y, far.transform.rotation.eulerAngles.y),
                                  interpolate(percentage, near.transform.rotation.eulerAngles.z, far.transform.rotation.eulerAngles.z));
        Quaternion q = transform.rotation;
		q.eulerAngles = rot;  
		transform.rotation = q;
    	
        cam.fieldOfView = interpolate(percentage, near.fieldOfView, far.fieldOfView);
        return true;
    }
    
    //percentage betwwen min and max : 0 . max
    public virtual float interpolate(float percentage, float min, float max)
    {
        return min + (max-min)*((percentage-cameraCountOffset)/cameraCountFix);
    }
    
    public virtual void  startScript (){
    	scripted = true;
        realPos = transform.position;
        realRot = transform.rotation;
        realFov = cam.fieldOfView;
    }
    
    public virtual void  endScript (){
    	scripted = false;
    	transform.position = realPos;
        transform.rotation = realRot;
        cam.fieldOfView = realFov;
        
        updateZoom(percentage, true);
   }
   
   public virtual void lookAt(Vector3 pos)
   {
       startScript();
       //look the enitity
				transform.position = transform.localPosition + pos;
   }
   
   public virtual void lookAt(Vector3 pos, int milliseconds)
   {
       startScript();
       
       moving = true;
       movingTimeTotal = milliseconds / 1000.0f;
       movingTimeCurrent = 0;
       movingPositionFirst = new Vector3(transform.position.x,transform.position.y,transform.position.z);
       movingPositionLast = new Vector3(pos.x + cameraPosOffset.x,pos.y+cameraPosOffset.y,pos.z+cameraPosOffset.z);
       movingRotationFirst = new Vector3(transform.rotation.eulerAngles.x,transform.rotation.eulerAngles.y,transform.rotation.eulerAngles.z);

   }
   
   public virtual void ShakeCamera()
   {
       ShakeCamera(0.75f);
   }
   
   public virtual void ShakeCamera(float time)
   {
       #if TEST
       if(cam == null) Debug.LogError("Camera not asigned!");
       #endif
       cameraMoveTime = time;
       
       cameraLocalPosOriginal = cam.transform.localPosition;
       ShakeCameraMove();            //start one step of movement
   }
   
   void ShakeCameraMove()
   {
       if(cam.transform.localPosition.x > cameraLocalPosOriginal.x)
       {
           float tmp = cameraLocalPosOriginal.x - cameraMoveTime*0.25f;
           Vector3 tmpVector = cam.transform.localPosition;
           tmpVector.x = tmp;
           cam.transform.localPosition = tmpVector;
       }else
       {
               float tmp = cameraLocalPosOriginal.x + cameraMoveTime*0.25f;
           Vector3 tmpVector = cam.transform.localPosition;
           tmpVector.x = tmp;
           cam.transform.localPosition = tmpVector;

       }
       cameraMoveTimeStep = 0;
   }
}

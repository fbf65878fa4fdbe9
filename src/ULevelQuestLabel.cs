/*
 * Shows the selected quest's map name with kill or item progress while the minimap sprite is
 * enabled, pushed through setText every frame.
 */
using UnityEngine;

[System.Serializable]
public class ULevelQuestLabel : ULabel {
	
	public GameObject minimap;
	USprite minimapscript;
	
	public override void update (Vector3 tPosition, Vector3 tScale)
	{
		this.setText(this.getName());
		
		base.update (tPosition, tScale);
	}
	
	public override string getName()
	{
		string tmp = " ";
		
		// Until minimapscript is found, the method only looks it up from minimap and returns a
		// single space.
		if(this.minimapscript != null)
        {
            if (minimapscript.enabled)
            {
                var qid = UQuestLog.selectedQuestId;
                var logs = QuestSystem.getQuestLogs();
                if (logs != null && logs.Length != 0 && qid >= 0 && qid < logs.Length)
                {
                    var lv = logs[qid];
                    int kc = lv.killsCount;
                    int kn = lv.killsNeed;

                    int ic = lv.itemsCount;
                    int _in = lv.itemsNeed;

                    // Kill progress takes priority over item progress: killsCount 3 with killsNeed
                    // 10 gives the map name followed by (3/10).
                    if (kn > 0)
                        tmp = (TextManager.Get().Text(logs[qid].nameMap)) + " (" + kc + "/" + kn + ")";
                    else if (_in > 0)
                        tmp =  (TextManager.Get().Text(logs[qid].nameMap)) + " (" + ic + "/" + _in + ")";
                    else
                        tmp = TextManager.Get().Text(logs[qid].nameMap);

                }
            }
        }
		
		else if (minimap != null)
			minimapscript = (USprite) this.minimap.GetComponent(typeof(USprite));
		
		return tmp;
	}

}

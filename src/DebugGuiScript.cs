/*
 * Adds a hidden developer menu drawn with immediate-mode GUI. Update watches for the key sequence
 * held in password and sets the shared static DEBUG flag once it is fully typed. OnGUI then draws
 * whichever menu is on top of the state stack. Before a map is loaded, that stack holds the
 * start-quest menu, which hands its values to QuestSystem through startingQuest1, startingQuest2
 * and the hack flags. Once QuestSystem.mapType is zero or more, Update swaps in the closed state:
 * a single DEBUG button that pushes the main menu of player cheats, spawns and travel, whose Close
 * button pops back.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class DebugGuiScript : MonoBehaviour
{
    /// <summary>
    /// Turns all drawing off without touching the password or DEBUG; OnGUI checks it before
    /// anything else.
    /// </summary>
    public bool debugvisible = true;
    /// <summary>
    /// Static, so one value is shared by every instance and read by other classes; the only
    /// assignment in this class is when the password is completed.
    /// </summary>
    [NonSerialized]
    public static bool DEBUG;

    [NonSerialized]
    private static int STATE_CLOSED = 0;
    [NonSerialized]
    private static int STATE_STARTQUEST = 1;
    [NonSerialized]
    private static int STATE_MAIN = 2;

    /// <summary>
    /// Stack of menu states, of which OnGUI draws only the last element. Start seeds it with
    /// STATE_STARTQUEST, Update replaces it with STATE_CLOSED, and the DEBUG and Close buttons push
    /// and pop STATE_MAIN above that.
    /// </summary>
    private UnityScript.Lang.Array state;
    private string txtStartQuest = "1";
    private string txtStartQuest2 = "1";
    private string txtEnemyType = "0";
    private string txtEnemySubtype = "0";
    private string txtItemId = "1";
    private string txtItemLevel = "0";
    private string txtLevelWorld = "1";
    private string txtLevelLevel = "1";

    private bool wasInToonSelect;//to know when to start the debug menu

    // Key password to enable debug
    private int passwordLevel;
    /// <summary>
    /// Seconds allowed between two keys of the password; passwordTimer counts down from this after
    /// each correct key.
    /// </summary>
    private static float passwordTimeToTipe = 1.5f;
    private UnityScript.Lang.Array password;

    /// <summary>
    /// Starts at 0, so it is already negative on the first frame and passwordLevel stays 0 until a
    /// correct key is pressed.
    /// </summary>
    private float passwordTimer;

    /// <summary>
    /// Set only by menuStartQuest, together with QuestSystem.hackStartingQuest1.
    /// </summary>
    [NonSerialized]
    public static int startingQuest1;

    [NonSerialized]
    public static int startingQuest2;

    /// <summary>
    /// Enemy prefabs by type, each with its own subtypes; spawnEnemy indexes it with the two
    /// numbers typed in the main menu.
    /// </summary>
    public debugEntityRefernce[] enemyType;

    public virtual void Start()
    {
        this.state = new UnityScript.Lang.Array();
        this.state.Push(STATE_STARTQUEST);

        this.wasInToonSelect = true;

        this.passwordLevel = 0;
        this.password = new UnityScript.Lang.Array();
        // The password is typed as I, D, K, F, A, in that order.
        this.password.Push(KeyCode.I);
        this.password.Push(KeyCode.D);
        this.password.Push(KeyCode.K);
        this.password.Push(KeyCode.F);
        this.password.Push(KeyCode.A);

    }

    public virtual void Update()
    {
        if (!DebugGuiScript.DEBUG)
        {
            this.passwordTimer -= Time.deltaTime;

            if (this.passwordTimer < 0)
            {
                this.passwordLevel = 0;
            }

            object keyPressedFunc = typeof(UnityEngine.Input);

            // Input.GetKeyDown is called through the Boo runtime with the expected key unboxed
            // from the array, so only that one key counts as progress.
            if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.Invoke(keyPressedFunc, "GetKeyDown", new object[] { this.password[this.passwordLevel] })))
            {
                this.passwordTimer = passwordTimeToTipe;
                // Advances one key and sets DEBUG only when all five have been typed. From then on
                // the other branch of Update runs, so password is never indexed past its end.
                DebugGuiScript.DEBUG = ++this.passwordLevel == this.password.length;
            }
            else if (Input.anyKeyDown)
            {
                // Any other key pressed in this frame restarts the sequence. The correct key never
                // reaches this branch, because its own branch is checked first.
                this.passwordLevel = 0;
            }
        }
        else if (this.wasInToonSelect && QuestSystem.mapType >= 0)
        {
            // Runs once: the first Update with DEBUG on and a map type of 0 or more drops the
            // start-quest menu in favour of the closed state and clears wasInToonSelect.
            this.state = new UnityScript.Lang.Array();
            this.state.Push(STATE_CLOSED);
            this.wasInToonSelect = false;
        }
    }

    public virtual void OnGUI()
    {
        if (this.debugvisible)
        {
            if (DebugGuiScript.DEBUG)
            {
                // state is built only in Start, so OnGUI draws nothing if it runs before that.
                if (this.state == null)
                {
                    return;
                }
                // Reads the top of the stack without removing it.
                var a = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(this.state[this.state.length - 1]);
                var b = a;
                if (b == STATE_CLOSED)
                {
                    this.menuClosed();
                } else if (b == STATE_STARTQUEST) {
                    this.menuStartQuest();
                } else if (b == STATE_MAIN) {
                    this.menuMain();
                }

            }
        }
    }

    public virtual void menuClosed()
    {
        if (GUI.Button(new Rect(5f, 5f, 60f, 20f), "DEBUG"))
        {
            // Pushing rather than replacing leaves STATE_CLOSED underneath for Close to return to.
            this.state.Push(STATE_MAIN);
        }
    }

    public virtual void menuStartQuest()
    {
        // Two-character field; its text must parse as an integer in invariant culture when the
        // button is pressed.
        this.txtStartQuest = GUI.TextArea(new Rect(150f, 490f, 20f, 20f), this.txtStartQuest, 2);
        if (GUI.Button(new Rect(5f, 490f, 140f, 20f), "Set Starting quest"))
        {
            DebugGuiScript.startingQuest1 = int.Parse(this.txtStartQuest, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
            QuestSystem.hackStartingQuest1 = true;
        }

        this.txtStartQuest2 = GUI.TextArea(new Rect(150f, 510f, 20f, 20f), this.txtStartQuest2, 2);
        if (GUI.Button(new Rect(5f, 510f, 140f, 20f), "Set Starting quest2"))
        {
            DebugGuiScript.startingQuest2 = int.Parse(this.txtStartQuest2, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
            QuestSystem.hackStartingQuest2 = true;
        }
    }

    public virtual void menuMain()
    {
        var pc = PlayerController.getPlayer().GetComponent<PlayerController>();
        // Centres a 100-pixel-wide column. On a 1280 by 720 screen, w is 590 and h is 260, and the
        // buttons follow every 20 pixels from h + 15.
        var w = Screen.width / 2 - 50;
        var h = Screen.height / 2 - 100;

        if (GUI.Button(new Rect(w + 5, h + 15, 100, 20), "Level 100!"))
        {
            pc.forceLevel100();
        }

        if (GUI.Button(new Rect(w + 5, h + 35, 100, 20), "Level Up!"))
        {
            pc.forceLevelUp();
        }

        if (GUI.Button(new Rect(w + 5, h + 55, 100, 20), "More Gold!"))
        {
            pc.giveGold(1000);
        }

        if (GUI.Button(new Rect(w + 5, h + 75, 100, 20), "Invincibility " + (!pc.godMode ? "OFF" : "ON")))
        {
            pc.godMode = !pc.godMode;
        }

        // Type and subtype fields sit to the right of the button, each 20 pixels wide and limited
        // to two characters.
        this.txtEnemyType = GUI.TextArea(new Rect(w + 190, h + 95, 20, 20), this.txtEnemyType, 2);
        this.txtEnemySubtype = GUI.TextArea(new Rect(w + 215, h + 95, 20, 20), this.txtEnemySubtype, 2);
        if (GUI.Button(new Rect(w + 5, h + 95, 180, 20), "Spawn Enemy (type, subtype) "))
        {
            this.spawnEnemy(pc, int.Parse(this.txtEnemyType, System.Globalization.CultureInfo.InvariantCulture.NumberFormat), int.Parse(this.txtEnemySubtype, System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
        }


        // The item id allows five characters and the level one; getItem receives that level as the
        // quality id.
        this.txtItemId = GUI.TextArea(new Rect(w + 190, h + 115, 45, 20), this.txtItemId, 5);
        this.txtItemLevel = GUI.TextArea(new Rect(w + 240, h + 115, 20, 20), this.txtItemLevel, 1);
        if (GUI.Button(new Rect(w + 5, h + 115, 180, 20), "Spawn Item (id, level) "))
        {
            this.spawnItem(pc, int.Parse(this.txtItemId, System.Globalization.CultureInfo.InvariantCulture.NumberFormat), int.Parse(this.txtItemLevel, System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
        }

        this.txtLevelWorld = GUI.TextArea(new Rect(w + 190, h + 135, 45, 20), this.txtLevelWorld, 5);
        this.txtLevelLevel = GUI.TextArea(new Rect(w + 240, h + 135, 20, 20), this.txtLevelLevel, 1);
        if (GUI.Button(new Rect(w + 5, h + 135, 180, 20), "Go To (id, level) "))
        {
            var d = new GotoPlace();
            d.world = int.Parse(this.txtLevelWorld, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
            d.level = int.Parse(this.txtLevelLevel, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
            d.toRoomId = 0;

            // World 0 sends the player to room 255 at X 122, Z 120; every other world enters room
            // 0 and leaves the position fields of GotoPlace unset.
            if (d.world == 0)
            {
                d.toRoomId = 255;
                d.toX = 122;
                d.toZ = 120;
            }

            EntityManager.getManager().GotoPlace(d);
        }

        if (GUI.Button(new Rect(w + 5, h + 155, 190, 20), "Flag Ultimate Quest"))
        {
            QuestSystem.hack_expansion_2 = true;
        }

        if (GUI.Button(new Rect(w + 5, h + 175, 60, 20), "Close"))
        {
            // Pops STATE_MAIN, which brings back the DEBUG button of the state below it.
            this.state.Pop();
        }

    }

    public virtual void spawnEnemy(PlayerController pc, int type, int subtype)
    {

        // Numbers at or past the end of enemyType, or of that type's subtypes, spawn nothing.
        if (type < this.enemyType.Length && subtype < this.enemyType[type].enemySubtype.Length)
        {
            var go = UnityEngine.Object.Instantiate(this.enemyType[type].enemySubtype[subtype], pc.transform.position, Quaternion.identity) as GameObject;
            // Parented to the EntityManager's transform, like the items that DropSystemScript
            // creates.
            go.transform.parent = EntityManager.getManager().transform;
        }
    }

    public virtual void spawnItem(PlayerController pc, int id, int level)
    {
        // getItem returns the item inactive at the origin, or null when the database has no such
        // item or quality; Unity's bool conversion of item covers the null case.
        GameObject item = DropSystemScript.getDropSystem().getItem(id, level, pc.components.mainAttributesType);
        if (item)
        {
            // getItem leaves placement and activation to its caller, so both are done here.
            item.transform.position = pc.transform.position;
            item.active = true;
        }
    }
}

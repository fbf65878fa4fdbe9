/*
 * Holds the runtime state of one quest script owned by QuestSystem.QS: a ScriptMe loaded from a
 * starting quest, a wait timer, event counters and a queue of NPC dialogs. Each update either
 * counts down waitingCounter in milliseconds or advances scriptMe by the elapsed milliseconds,
 * then shows the head of dialogsToShow until its reading time runs out. Kill counts sit in three
 * nested Hashtables keyed type, subtype, subsubtype; getKillsSaveData flattens them to a list of
 * ints and setKillsSaveData rebuilds them from the same layout. end unregisters the instance from
 * QuestSystem.QS.scripts, and reset re-activates queued triggers.
 */
using UnityEngine;

//script running by the quest system
[System.Serializable]
public class QuestScript {
    public ScriptMe scriptMe; //actual script

    public int scriptNumer; //index of this script in the QuestSystem

    public int startingQuest; //id of the starting quest

    public GameObject lastSpawnEntity; //for templates

    /// <summary>
    /// Measured in milliseconds, since update subtracts Time.deltaTime * 1000 from it each frame.
    /// </summary>
    public int waitingCounter; //when this is above 0, it doesn't run scripts

    //count of different events
    public int lvlUpsCount;
    public int deadCount, killCount;
    /// <summary>
    /// Nested as type -&gt; Hashtable of subtype -&gt; Hashtable of subsubtype -&gt; boxed int
    /// count; countKill builds missing levels on demand.
    /// </summary>
    public System.Collections.Hashtable killCountSpecific; // count per specific kill 1=player/2=npc/3=obj/4=template
    public System.Collections.Hashtable itemUsed;

    /// <summary>
    /// Each entry packs a section number in the bits above the lowest 8 and a trigger index in the
    /// lowest 8; reset decodes it that way.
    /// </summary>
    public UnityScript.Lang.Array resetTriggerList; //triggers that need to be reseted manually
    public UnityScript.Lang.Array dialogsToShow; //dialogs to show
    public AudioSource lastDialogSoundRef; //sound ref to be destroied when dialog is gone

    /// <summary>
    /// Seconds the front dialog has been shown; a click in update sets it huge so the dialog leaves
    /// on that frame.
    /// </summary>
    public float currentTime; //time for the next message

    public QuestLogData itemsLog; //quest log data

    public QuestSpawnPortals questSpawnPortals; //portals traveling

    //create a new quest script core
    public QuestScript(int scriptNumer, int startingQuest) {
        resetTriggerList = new UnityScript.Lang.Array();
        killCountSpecific = new System.Collections.Hashtable();
        itemUsed = new System.Collections.Hashtable();
        dialogsToShow = new UnityScript.Lang.Array();
        lastDialogSoundRef = null;
        currentTime = 0;
        waitingCounter = 0;

        this.scriptNumer = scriptNumer;
        this.startingQuest = startingQuest;
        // QuestSystem.QS must already exist, because it is passed to ScriptMe and load runs here
        // in the constructor.
        scriptMe = new ScriptMe(scriptNumer, QuestSystem.QS);
        scriptMe.load(startingQuest);
        questSpawnPortals = new QuestSpawnPortals();
        questSpawnPortals.at = new GotoPlace();
        questSpawnPortals.to = new GotoPlace();
    }

    public virtual void end() {
        // Removes only the first entry that refers to this instance, then stops.
        for (int i = 0; i < QuestSystem.QS.scripts.Count; ++i) {
            if (QuestSystem.QS.scripts[i] == this) {
                QuestSystem.QS.scripts.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Reads killCount, then for each level a count followed by keys, ending in key/count pairs;
    /// for example [5,1,1,1,2,1,7,3] gives killCount 5 and type 1 -&gt; subtype 2 -&gt; subsubtype
    /// 7 = 3. It always returns null.
    /// </summary>
    public virtual UnityScript.Lang.Array setKillsSaveData(int[] data) {
        int i = 0;

        // A fresh table replaces the old one, so counts that are not in data are lost rather than
        // merged.
        killCountSpecific = new System.Collections.Hashtable();

        killCount = data[i++];
        int lengthI = data[i++];
        for (int j = 0; j < lengthI; ++j) {
            int type = data[i++];
            killCountSpecific[type] = new System.Collections.Hashtable();
            int lengthJ = data[i++];

            for (int k = 0; k < lengthJ; ++k) {
                int subtype = data[i++];
                ((System.Collections.Hashtable)killCountSpecific[type])[subtype] = new System.Collections.Hashtable();
                int lengthK = data[i++];

                for (int l = 0; l < lengthK; ++l) {
                    int subsubtype = data[i++];
                    ((System.Collections.Hashtable)((System.Collections.Hashtable)killCountSpecific[type])[subtype])[subsubtype] = data[i++];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Writes the layout setKillsSaveData reads; Hashtable order is arbitrary, but each level is
    /// prefixed by its count, so the reader does not depend on that order.
    /// </summary>
    public virtual UnityScript.Lang.Array getKillsSaveData() {
        UnityScript.Lang.Array data = new UnityScript.Lang.Array();

        data.Push(killCount);
        data.Push(killCountSpecific.Count);
        foreach (System.Collections.DictionaryEntry entry in killCountSpecific) {
            System.Collections.Hashtable entryData = (System.Collections.Hashtable)entry.Value;

            data.Push(entry.Key);
            data.Push(entryData.Count);
            foreach (System.Collections.DictionaryEntry entryD in entryData) {
                System.Collections.Hashtable entryDData = (System.Collections.Hashtable)entryD.Value;

                data.Push(entryD.Key);
                data.Push(entryDData.Count);
                foreach (System.Collections.DictionaryEntry entryK in entryDData) {
                    data.Push(entryK.Key);
                    data.Push(entryK.Value);
                }
            }
        }

        return data;
    }

    //update this script
    public virtual void update() {
        //process the script if not waiting
        if (waitingCounter > 0) {
            // May drop below zero; scripts then run again next frame. For example, 100 with a
            // 0.016 s frame leaves 84.
            waitingCounter = (int)(waitingCounter - Time.deltaTime * 1000);
        } else
            scriptMe.process((int)(Time.deltaTime * 1000));

        //dialogs from NPCs
        if (QuestSystem.QS.questDialog && dialogsToShow.length > 0) {
            //quick show next text
            if (Input.GetMouseButtonUp(0))
                currentTime = 9999999;

            //down and peek text
            QuestSystem.QS.questDialog.gameObject.active = true;
            DialogData dialog = (DialogData)dialogsToShow[0];
            // The text is looked up through QS.texts by the dialog's scriptId, textQuestId and
            // textId, then passed through TextManager.
            QuestSystem.QS.questDialog.setText(TextManager.Get().Text(QuestSystem.QS.texts[dialog.scriptId].texts[dialog.textQuestId].texts[dialog.textId]));

            //play a sound
            if (lastDialogSoundRef == null && dialog.soundId > 0) {
                lastDialogSoundRef = EntityManager.getManager().PlaySound((SoundLibrary)dialog.soundId);
                dialog.soundId = 0; //prevent playing duplicates
            }

            //process time
            currentTime += Time.deltaTime;
            // Display time is text length / charsPerSecond + baseTextDelay; for example 40
            // characters at 20 per second plus a delay of 1 gives 3 seconds.
            if (currentTime > QuestSystem.QS.questDialog.getTextLength() / QuestSystem.QS.charsPerSecond + QuestSystem.QS.baseTextDelay) {
                //remove from queue
                currentTime = 0;
                dialogsToShow.RemoveAt(0);
                if (lastDialogSoundRef) {
                    UnityEngine.Object.Destroy(lastDialogSoundRef);
                    lastDialogSoundRef = null;
                }
                // The panel is hidden only once the queue is empty, so back-to-back dialogs keep
                // it open.
                if (dialogsToShow.length == 0)
                    QuestSystem.QS.questDialog.gameObject.active = false;
            }
        }
    }

    //reset this script
    public virtual void reset() {
        // Drains the whole list; ids whose section (id >> 8) differs from script_current are
        // dropped without effect, e.g. 0x0203 re-activates trigger 3 only if section 2 is current.
        while (resetTriggerList.length != 0) {
            int id = (int)resetTriggerList.Pop();
            if (id >> 8 == scriptMe.script_current)
                scriptMe.script_activated[id & 255] = true;
        }
        if (QuestSystem.QS.questDialog)
            QuestSystem.QS.questDialog.gameObject.active = false;
    }

    //get number of kills of a type
    public virtual int getKillCount(int type, int subtype, int subsubtype) {
        // A negative subtype returns the overall total, whatever type is.
        if (subtype < 0)
            return killCount;
        else {
            // A negative subsubtype sums every subsubtype count under type and subtype.
            if (subsubtype < 0) {
                if (killCountSpecific.ContainsKey(type) && ((System.Collections.Hashtable)killCountSpecific[type]).ContainsKey(subtype)) {
                    int temp = 0;
                    foreach (System.Collections.DictionaryEntry entry in ((System.Collections.Hashtable)((System.Collections.Hashtable)killCountSpecific[type])[subtype])) {
                        temp += (int)entry.Value;
                    }
                    return temp;
                }
            } else {
                if (killCountSpecific.ContainsKey(type) && ((System.Collections.Hashtable)killCountSpecific[type]).ContainsKey(subtype) &&
                    ((System.Collections.Hashtable)((System.Collections.Hashtable)killCountSpecific[type])[subtype]).ContainsKey(subsubtype)) {
                    return (int)((System.Collections.Hashtable)((System.Collections.Hashtable)killCountSpecific[type])[subtype])[subsubtype];
                } else
                    return 0;
            }
            // Reached when the summing branch finds no such type or subtype.
            return 0;
        }
    }

    //count events when they happens
    public virtual void countKill(int type, int subtype, int subsubtype) {
        // The total rises on every call, alongside the specific counter below.
        killCount++;

        if (!killCountSpecific.ContainsKey(type))
            killCountSpecific[type] = new System.Collections.Hashtable();
        if (!((System.Collections.Hashtable)killCountSpecific[type]).ContainsKey(subtype))
            ((System.Collections.Hashtable)killCountSpecific[type])[subtype] = new System.Collections.Hashtable();
        // Counts are stored boxed, so the value is unboxed, incremented and stored back.
        if (((System.Collections.Hashtable)((System.Collections.Hashtable)killCountSpecific[type])[subtype]).ContainsKey(subsubtype))
            ((System.Collections.Hashtable)((System.Collections.Hashtable)killCountSpecific[type])[subtype])[subsubtype] = (int)((System.Collections.Hashtable)((System.Collections.Hashtable)killCountSpecific[type])[subtype])[subsubtype] + 1;
        else
            ((System.Collections.Hashtable)((System.Collections.Hashtable)killCountSpecific[type])[subtype])[subsubtype] = 1; //first kill
    }

    public virtual void countLevelUp() {
        lvlUpsCount++;
    }

    public virtual void countDead() {
        deadCount++;
    }

    /// <summary>
    /// Records only that the item was used; repeated use leaves the same true entry.
    /// </summary>
    public virtual void useItem(int UId) {
        itemUsed[UId] = true;
    }
}

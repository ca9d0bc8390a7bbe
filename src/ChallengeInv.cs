/*
 * Sets up the day's challenge conditions and their slots. On enable, when online, it draws new
 * conditions if no day was saved, if the network date is a later day, or if the "Challenge List 2"
 * preference is empty; otherwise the stored conditions stay. It then gathers the level stages
 * matching each of the first three conditions and copies camera type and target points from the
 * stage at that condition's progress index. Last, it gives each slot child a ChallengerSlot, and
 * OnDisable records the current date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class ChallengeInv : MonoBehaviour
{
    public LevelController lController;
    Transform trans;
    /// <summary>
    /// Needs at least three entries: RandomNumberList writes them by index rather than adding, and
    /// RandomListChallenge reads one per condition.
    /// </summary>
    public List<int> randomPosArray = new List<int>(3);
    public List<LevelStage> challengeList = new List<LevelStage>();
    public List<LevelStage> challenge1 = new List<LevelStage>();
    public List<LevelStage> challenge2 = new List<LevelStage>();
    public List<LevelStage> challenge3 = new List<LevelStage>();

    void OnEnable()
    {
        trans = transform;

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("Error. Check internet connection!");
        }
        else
        {
            if (lController.daySaved == string.Empty)
            {
                RandomListChallenge();
            }
                
            else
            {
                DateTime daySavedRandom = Convert.ToDateTime(lController.daySaved);

                // Only a later calendar day starts a new draw; the same day keeps the current set.
                // daySaved holds a bare date, as written in OnDisable.
                if (DateTimeNet.GetNistTime().Date.CompareTo(daySavedRandom) == 1)
                {
                    RandomListChallenge();
                }
                else
                {
                    if(PlayerPrefs.GetString("Challenge List 2",string.Empty) == string.Empty)
                    {
                        RandomListChallenge();
                    }
                    else
                    {

                    }
                }

            }
        }
        // Runs on every enable; the challenge1-3 lists are emptied first, so they hold only the
        // stages that match the current draw.
        AddChallengeList();
        CheckandFillChildren();
    }

    void OnDisable()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Only the date part is stored, so the next enable compares whole days.
            lController.daySaved = DateTimeNet.GetNistTime().Date.ToString();
        }
           

        
    }

    /// <summary>
    /// Copies play type and win condition from three distinct random entries of challengeList and
    /// resets progress, id, camera and points. AddChallengeList fills camera and points in
    /// afterwards. challengeList needs at least 19 entries.
    /// </summary>
    void RandomListChallenge()
    {
        RandomNumberList();

        for (int i = 0; i < lController.ChallengeCondList.Count; i++)
        {
            lController.ChallengeCondList[i].playType = challengeList[randomPosArray[i]].playType;
            lController.ChallengeCondList[i].winCond = challengeList[randomPosArray[i]].winCond;

            lController.ChallengeCondList[i].posNumber = 0;
            lController.ChallengeCondList[i].id = 0;
            lController.ChallengeCondList[i].camType = CameraType.Normal;
            lController.ChallengeCondList[i].WinPoint = 0;
        }
    }

    void AddChallengeList()
    {
        challenge1.Clear();
        challenge2.Clear();
        challenge3.Clear();
        // Condition i collects its matches into challenge(i+1), and conditions past the third are
        // matched but stored nowhere. Each filled list must hold more than posNumber entries, or
        // the lookup below throws.
        for (int i = 0; i < lController.ChallengeCondList.Count; i++)
        {
            for (int j = 0; j < lController.levelStages.Count; j++)
            {
                if (lController.levelStages[j].winCond == lController.ChallengeCondList[i].winCond
                    && lController.levelStages[j].playType == lController.ChallengeCondList[i].playType)
                {
                    if (i == 0)
                    {
                        challenge1.Add(lController.levelStages[j]);
                            
                    }
                    else if (i == 1)
                    {
                        challenge2.Add(lController.levelStages[j]);
                    }
                    else if (i == 2)
                    {
                        challenge3.Add(lController.levelStages[j]);
                    }
                }
            }


            // The matching stage at index posNumber supplies camera and points, so the settings
            // follow progress. Example: posNumber 2 reads the third stage matching that win
            // condition and play type.
            if (i == 0)
            {
                lController.ChallengeCondList[i].camType = challenge1[lController.ChallengeCondList[i].posNumber].camType;
                lController.ChallengeCondList[i].WinPoint = challenge1[lController.ChallengeCondList[i].posNumber].WinPoint;
            }
            else if (i == 1)
            {
                lController.ChallengeCondList[i].camType = challenge2[lController.ChallengeCondList[i].posNumber].camType;
                lController.ChallengeCondList[i].WinPoint = challenge2[lController.ChallengeCondList[i].posNumber].WinPoint;
            }

            else if (i == 2)
            {
                lController.ChallengeCondList[i].camType = challenge3[lController.ChallengeCondList[i].posNumber].camType;
                lController.ChallengeCondList[i].WinPoint = challenge3[lController.ChallengeCondList[i].posNumber].WinPoint;
            }
        }
    }

    /// <summary>
    /// Draws without replacement. The integer Random.Range excludes its upper bound, so j is always
    /// a valid index, and each pick is removed. The three results are therefore distinct values
    /// from 0 to 18.
    /// </summary>
    void RandomNumberList()
    {
        List<int> newList = new List<int>(19);

        for (int i = 0; i < 19; i++)
        {
            newList.Add(i);
        }

        for (int i = 0; i < 3; i++)
        {
            int j = UnityEngine.Random.Range(0, newList.Count); //Select a random number from 0 to current size of list  
            randomPosArray[i] = newList[j];
            newList.RemoveAt(j);

        }
    }

    void CheckandFillChildren()
    {
        for (int i = 0; i < trans.childCount; i++)
        {
            // A slot is added only once, and its slotNumber is the child's index. That index also
            // selects the entry in ChallengeCondList, so child order must match condition order.
            if (trans.GetChild(i).GetChild(0).gameObject.GetComponents<ChallengerSlot>().Length < 1)
            {
                trans.GetChild(i).GetChild(0).gameObject.AddComponent<ChallengerSlot>();
                trans.GetChild(i).GetChild(0).GetComponent<ChallengerSlot>().slotNumber = i;
            }
        }
    }
}

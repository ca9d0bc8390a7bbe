/*
 * Holds a level controller reference, a page number and a list of level stages; it has no methods,
 * so nothing here reads or changes these fields.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ChallengerPage : MonoBehaviour
{
    public LevelController lController;
    public int PageSlot;
    private int randomPos;
    public List<LevelStage> ChallengeList = new List<LevelStage>();
    private ChallengeInv challengeInv;
    private Transform trans;
}

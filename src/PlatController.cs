/*
 * Builds one platform of a randomly laid-out path. When enabled, it picks a platform type, places
 * itself relative to the last entry of the level controller's shared plats list, sizes itself and
 * may spawn one event object: a trap, diamond, score circle or color circle. The steps in OnEnable
 * must run in order because each reads what the one before it set: start flag, type, position,
 * scale, event side, then event. Update keeps the event object aligned with the platform and
 * drives the back-and-forth tween of moving platforms. ReUse, Down and DesAllEvent take down the
 * platform or its event, and ReUse also spawns the next platform.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PlatController : MonoBehaviour {
    #region --Set Var
    [Header("Plat")]
    public PlatType type;
    /// <summary>
    /// Update reads this to pick which event object to keep aligned; Empty means none was spawned.
    /// </summary>
    public EventPlatType eventType;
    /// <summary>
    /// Records which side of the platform the event sits on; only the companion eventPosCoord is
    /// read when placing objects.
    /// </summary>
    public EventPos eventPos;
    private Transform trans;
    private LevelController lController;
    /// <summary>
    /// Set when this is the first platform of the level, which is placed at the origin, stays
    /// Normal and gets no event.
    /// </summary>
    public bool isStartPlat;

    /// <summary>
    /// RandomEvent sets at most one of these four references. Each object is parented under the
    /// level's event holder rather than the platform, which is why Update has to move it.
    /// </summary>
    [Header("Event")]
    [HideInInspector]
    public GameObject diamond;
    [HideInInspector]
    public GameObject trap;
    [HideInInspector]
    public GameObject scoreCircle;
    [HideInInspector]
    public GameObject colorCircle;

    /// <summary>
    /// Uniform scale of the first child divided by 100, so a scale of 80 gives 0.8; it also serves
    /// as the sideways event offset.
    /// </summary>
    [HideInInspector]
    public float sizePercent;
    /// <summary>
    /// X offset of a diamond or trap from the platform center: 0, -sizePercent or +sizePercent.
    /// </summary>
    public float eventPosCoord;

    [Header("Move")]
    private BallController ballController;
    /// <summary>
    /// True while a forward-and-back tween cycle runs, so Update starts only one cycle at a time;
    /// RestartMove clears it.
    /// </summary>
    private bool move;
    /// <summary>
    /// Seconds per tween leg; RandomType draws it between 0.25 and 2 for Moving platforms.
    /// </summary>
    private float moveTime;
    /// <summary>
    /// Pause before each tween leg; RandomType sets it to 1 second for Moving platforms.
    /// </summary>
    private float delayTime;
    /// <summary>
    /// Unclamped x distance from the previous platform, used as the swing around curPos.x.
    /// </summary>
    private float moveRange;
    /// <summary>
    /// Position recorded after placement. The next platform is placed from this value rather than
    /// from the live transform, so a sliding moving platform does not shift the layout.
    /// </summary>
    [HideInInspector]
    public Vector3 curPos;

    #endregion

    #region --SetUp Plat
    /// <summary>
    /// Runs the setup chain whenever the platform is enabled, including right after Instantiate in
    /// ReUse, and needs a scene object named "Level Controller". CheckisStartPlat must read plats
    /// before RandomPos adds this platform, RandomEventPos needs the sizePercent from RandomScale,
    /// and RandomEvent reads the placed position.
    /// </summary>
    private void OnEnable() {
        lController = GameObject.Find("Level Controller").GetComponent<LevelController>();
        // Takes the BallController from the controller's playerPrefab reference; RandomEvent
        // writes the ball's speed values through it.
        ballController = lController.playerPrefab.GetComponent<BallController>();
        trans = this.transform;

        CheckisStartPlat();
        RandomType();
        RandomPos();
        RandomScale();
        RandomEventPos();
        RandomEvent();
    }

    /// <summary>
    /// Destroys the event object when the platform is disabled or destroyed. The else-if chain
    /// removes only the first non-null reference, which is enough because RandomEvent creates at
    /// most one.
    /// </summary>
    private void OnDisable() {
        if (diamond) {
            Destroy(diamond);
        }
        else if (trap) {
            Destroy(trap);
        }
        else if (colorCircle) {
            Destroy(colorCircle);
        }
        else if (scoreCircle) {
            Destroy(scoreCircle);
        }
    }

    /// <summary>
    /// Each frame the event object is snapped to the platform, with diamonds and traps shifted by
    /// eventPosCoord on x. Moving platforms also start a tween cycle whenever none is running.
    /// </summary>
    private void Update() {
        if (type == PlatType.Moving) {
            switch (eventType) {
                case EventPlatType.Color:
                    // On moving platforms the event object is not parented to the platform, so it
                    // is re-placed every frame. The ball can destroy it while eventType still
                    // names it (a losing or winning landing keeps the platform), so each access is
                    // guarded.
                    if (colorCircle) {
                        colorCircle.transform.position = trans.position;
                    }
                    break;
                case EventPlatType.Diamond:
                    if (diamond) {
                        diamond.transform.position = new Vector3(trans.position.x + eventPosCoord, trans.position.y, trans.position.z);
                    }
                    break;
                case EventPlatType.ScoreBonus:
                    if (scoreCircle) {
                        scoreCircle.transform.position = trans.position;
                    }
                    break;
                case EventPlatType.Trap:
                    if (trap) {
                        trap.transform.position = new Vector3(trans.position.x + eventPosCoord, trans.position.y, trans.position.z);
                    }
                    break;
            }

            // Starts one cycle: a linear move to curPos.x + moveRange, then backWard. With
            // curPos.x 1 and moveRange 2 the platform goes from 1 to 3, then from 3 to -1, then
            // back to 3 on the next cycle. Each leg takes moveTime after a delayTime pause.
            if (move == false) {
                trans.DOMoveX(moveRange + curPos.x, moveTime).SetDelay(delayTime).SetEase(Ease.Linear).OnComplete(backWard);
                move = true;
            }
        }
        else {
            // Non-moving platforms still need the sync, for example while ReUse lifts the platform
            // before Down destroys the event object.
            switch (eventType) {
                case EventPlatType.Color:
                    if (colorCircle) {
                        colorCircle.transform.position = trans.position;
                    }
                    break;
                case EventPlatType.Diamond:
                    if (diamond) {
                        diamond.transform.position = new Vector3(trans.position.x + eventPosCoord, trans.position.y, trans.position.z);
                    }
                    break;
                case EventPlatType.ScoreBonus:
                    if (scoreCircle) {
                        scoreCircle.transform.position = trans.position;
                    }
                    break;
                case EventPlatType.Trap:
                    if (trap) {
                        trap.transform.position = new Vector3(trans.position.x + eventPosCoord, trans.position.y, trans.position.z);
                    }
                    break;
            }
        }
    }
    #endregion

    #region --Moving
    /// <summary>
    /// Second leg of the cycle. It moves to the mirror point curPos.x - moveRange, so it spans
    /// twice moveRange in the same moveTime, and then hands control to RestartMove.
    /// </summary>
    private void backWard() {
        trans.DOMoveX(curPos.x - moveRange, moveTime).SetDelay(delayTime).SetEase(Ease.Linear).OnComplete(RestartMove);
    }

    /// <summary>
    /// Clearing the flag lets the next Update start a fresh cycle.
    /// </summary>
    private void RestartMove() {
        move = false;
    }
    #endregion

    #region --Platform 
    /// <summary>
    /// Only the first platform finds plats empty, because RandomPos adds the platform only after
    /// this check.
    /// </summary>
    private void CheckisStartPlat() {
        if (lController.plats.Count < 1) {
            isStartPlat = true;
        }
    }

    /// <summary>
    /// Chooses the type from one roll of 0 to 99 against cumulative percentages, and gives Moving
    /// platforms their leg and delay times. The start platform gets Normal, and so does any play
    /// type other than MovingPlats when WinPoint is not 0.
    /// </summary>
    private void RandomType() {
        if (isStartPlat == false) {
            // With WinPoint 0 the mix widens as platcollisionCount grows. The difY threshold is
            // checked first, so once it is reached the three-way split applies whatever the moving
            // threshold is.
            if (lController.WinPoint == 0) {
                int result = Random.Range(0, 100);
                if (lController.platcollisionCount >= lController.haveDifYPlatformCount) {
                    // The bands are cumulative: with percentNormal2 at 50 and percentdifY at 30,
                    // rolls 0 to 49 give Normal, 50 to 79 give difY and 80 to 99 give Moving.
                    if (result < lController.percentNormal2) {
                        type = PlatType.Normal;
                    }
                    else if (result < (lController.percentNormal2 + lController.percentdifY)) {
                        type = PlatType.difY;
                    }
                    else {
                        // Random.Range with floats includes both ends, so a leg lasts from 0.25 to
                        // 2 seconds.
                        moveTime = Random.Range(0.25f, 2f);
                        delayTime = 1;
                        type = PlatType.Moving;
                    }
                }
                else if (lController.platcollisionCount >= lController.haveMovingPlatformCount) {  
                    // Random Moving or Normal
                    if (result < lController.percentNormal1) {
                        type = PlatType.Normal;
                    }
                    else {
                        moveTime = Random.Range(0.25f, 2f);
                        delayTime = 1;
                        type = PlatType.Moving;
                    }
                }
                else {
                    // Below both thresholds only Normal platforms appear.
                    type = PlatType.Normal;
                }
            }
            else if (lController.playType == PlayType.MovingPlats) {
                // Two-way split: rolls under percentNormal give Normal and the rest give Moving.
                int result = Random.Range(0, 100);
                if (result < lController.percentNormal) {
                    type = PlatType.Normal;
                }
                else {
                    moveTime = Random.Range(0.25f, 2f);
                    delayTime = 1;
                    type = PlatType.Moving;
                }
            }
            else {
                type = PlatType.Normal;
            }
        }
        else {
            type = PlatType.Normal;
        }
    }

    /// <summary>
    /// Places the platform relative to the previous list entry's curPos and appends it to plats.
    /// Non-start platforms are placed only while plats holds 1 to 21 entries. Otherwise the
    /// transform keeps the position it was instantiated at and is not listed.
    /// </summary>
    private void RandomPos() {
        if (lController.plats.Count > 0 && lController.plats.Count <= 21) {  
            switch (type) {
                case PlatType.Normal:
                    trans.position = lController.plats[lController.plats.Count - 1].GetComponent<PlatController>().curPos + new Vector3(Random.Range(lController.minxOffset, lController.maxxOffset), 0, Random.Range(lController.minzOffset, lController.maxzOffset));
                    // Near the left edge (previous x at or below -4) the step goes right by at
                    // least 1. Near the right edge (at or above 4) it goes left by an offset drawn
                    // from minyOffset up to 0. In between, a coin flip picks the side. The z step
                    // is random either way and y is unchanged.
                    if (lController.plats[lController.plats.Count - 1].GetComponent<PlatController>().curPos.x <= -4) {
                        trans.position = lController.plats[lController.plats.Count - 1].GetComponent<PlatController>().curPos + new Vector3(Random.Range(1, lController.maxxOffset + 1), 0, Random.Range(lController.minzOffset, lController.maxzOffset));
                    }
                    else if (lController.plats[lController.plats.Count - 1].GetComponent<PlatController>().curPos.x >= 4) {
                        trans.position = lController.plats[lController.plats.Count - 1].GetComponent<PlatController>().curPos + new Vector3(Random.Range(lController.minyOffset, 0), 0, Random.Range(lController.minzOffset, lController.maxzOffset));
                    }
                    else {
                        if (Random.Range(0, 100) < 50) {
                            trans.position = lController.plats[lController.plats.Count - 1].GetComponent<PlatController>().curPos + new Vector3(Random.Range(1, lController.maxxOffset + 1), 0, Random.Range(lController.minzOffset, lController.maxzOffset));
                            
                        }
                        else {
                            trans.position = lController.plats[lController.plats.Count - 1].GetComponent<PlatController>().curPos + new Vector3(Random.Range(lController.minyOffset, 0), 0, Random.Range(lController.minzOffset, lController.maxzOffset));
                        }
                    }
                    // Keeps x inside -5 to 5. Clamp(y, 0, y) only raises a negative y to 0, since
                    // the upper bound is y itself: x 6.5 and y -1 become 5 and 0.
                    trans.position = new Vector3(Mathf.Clamp(trans.position.x , -5 , 5), Mathf.Clamp(trans.position.y , 0, trans.position.y), trans.position.z);
                    break;
                case PlatType.difY:
                    // difY uses narrower side thresholds (±2) and larger steps: at least 4 to the
                    // right, or from minyOffset up to -3 to the left. It adds a random y step from
                    // minyOffset to maxyOffset, which the clamp below floors at 0.
                    if (lController.plats[lController.plats.Count - 1].GetComponent<PlatController>().curPos.x <= -2) {
                        trans.position = lController.plats[lController.plats.Count - 1].GetComponent<PlatController>().curPos + new Vector3(Random.Range(4, lController.maxxOffset + 1), Random.Range(lController.minyOffset, lController.maxyOffset), Random.Range(lController.minzOffset, lController.maxzOffset));
                    }
                    else if (lController.plats[lController.plats.Count - 1].GetComponent<PlatController>().curPos.x >= 2) {
                        trans.position = lController.plats[lController.plats.Count - 1].GetComponent<PlatController>().curPos + new Vector3(Random.Range(lController.minyOffset, -3), Random.Range(lController.minyOffset, lController.maxyOffset), Random.Range(lController.minzOffset, lController.maxzOffset));
                    }
                    else {
                        if (Random.Range(0, 100) < 50) {
                            trans.position = lController.plats[lController.plats.Count - 1].GetComponent<PlatController>().curPos + new Vector3(Random.Range(4, lController.maxxOffset + 1), Random.Range(lController.minyOffset, lController.maxyOffset), Random.Range(lController.minzOffset, lController.maxzOffset));

                        }
                        else {
                            trans.position = lController.plats[lController.plats.Count - 1].GetComponent<PlatController>().curPos + new Vector3(Random.Range(lController.minyOffset, -3), Random.Range(lController.minyOffset, lController.maxyOffset), Random.Range(lController.minzOffset, lController.maxzOffset));
                        }
                    }
                    trans.position = new Vector3(Mathf.Clamp(trans.position.x, -5, 5), Mathf.Clamp(trans.position.y, 0, trans.position.y), trans.position.z);
                    break;
                case PlatType.Moving:
                    // Moving: a coin flip sets the side, y stays the same and moveRange is the
                    // size of the x step, taken before the clamp. A previous x of 1 and a step of
                    // -2 give x -1 and moveRange 2.
                    if (Random.Range(0, 100) < 50) {
                        trans.position = lController.plats[lController.plats.Count - 1].GetComponent<PlatController>().curPos + new Vector3(Random.Range(lController.minxOffset, 0), 0, Random.Range(lController.minzOffset, lController.maxzOffset));
                        moveRange = lController.plats[lController.plats.Count - 1].GetComponent<PlatController>().curPos.x - trans.position.x;
                    }
                    else {
                        trans.position = lController.plats[lController.plats.Count - 1].GetComponent<PlatController>().curPos + new Vector3(Random.Range(0, lController.maxxOffset), 0, Random.Range(lController.minzOffset, lController.maxzOffset));
                        moveRange = trans.position.x - lController.plats[lController.plats.Count - 1].GetComponent<PlatController>().curPos.x;
                    }
                    trans.position = new Vector3(Mathf.Clamp(trans.position.x, -5, 5), Mathf.Clamp(trans.position.y, 0, trans.position.y), trans.position.z);
                    break;
            }

            // Stored after clamping, so the next platform steps from the clamped position.
            curPos = trans.position;
            lController.plats.Add(trans);
        }
        else if (isStartPlat) {
            // The start platform sits at the origin; its curPos is not assigned here.
            trans.position = Vector3.zero;
            lController.plats.Add(trans);
        }
    }

    /// <summary>
    /// Integer Random.Range excludes its upper bound, so size runs from minScale to 100. The first
    /// child takes that as its uniform scale, so 75 gives scale 75 and sizePercent 0.75.
    /// </summary>
    private void RandomScale() {
        int size = Random.Range(lController.minScale, 101);
        trans.GetChild(0).localScale = new Vector3(size, size, size);
        sizePercent = ((float)size / 100);
    }

    /// <summary>
    /// Rolls 0 to 39 give Middle (40%), 40 to 69 Left (30%) and 70 to 99 Right (30%). With
    /// sizePercent 0.8, a Left diamond or trap sits 0.8 left of center; color and score circles
    /// ignore this offset.
    /// </summary>
    private void RandomEventPos() {
        int result = Random.Range(0, 100);
        if (result < 40) {
            eventPos = EventPos.Middle;
            eventPosCoord = 0;
        }
        else if (result < 70) {
            eventPos = EventPos.Left;
            eventPosCoord = -sizePercent;
        }
        else if (result < 100) {
            eventPos = EventPos.Right;
            eventPosCoord = sizePercent;
        }
    }

    /// <summary>
    /// Spawns at most one event object and records its type; the start platform gets none. Objects
    /// spawn at the platform center and are parented under EventLobj, and Update applies the side
    /// offset. Outside WinPoint 0, each of the four listed play types also recomputes the ball's
    /// moveTime.
    /// </summary>
    private void RandomEvent() {
        if (isStartPlat == false) {
            if (lController.WinPoint == 0) {
                int result = Random.Range(0, 100);
                // The integer division already floors, so FloorToInt does nothing extra.
                // The trap chance rises 2 points per 50 plat collisions: 120 collisions give 2 * 2
                // = 4 percent.
                int TrapPercent = Mathf.FloorToInt(lController.platcollisionCount / 50) * 2;
                if (result < TrapPercent) {
                    trap = Instantiate(lController.TrapObj, trans.position, Quaternion.identity);
                    trap.transform.SetParent(lController.EventLobj.transform);
                    eventType = EventPlatType.Trap;
                }
                else {
                    // A second roll picks among the other events by cumulative bands. With diamond
                    // 10, score 15 and color 20, rolls 0 to 9 give a diamond, 10 to 24 a score
                    // circle, 25 to 44 a color circle and the rest nothing.
                    result = Random.Range(0, 100);
                    if (result < lController.EndlessDiamondpercent) {
                        diamond = Instantiate(lController.DiamondObj, trans.position, Quaternion.identity);
                        diamond.transform.SetParent(lController.EventLobj.transform);
                        eventType = EventPlatType.Diamond;
                    }
                    else if (result < (lController.EndlessDiamondpercent + lController.EndlessScoreBonuspercent)) {
                        scoreCircle = Instantiate(lController.ScoreCircle, trans.position, Quaternion.identity);
                        scoreCircle.transform.SetParent(lController.EventLobj.transform);
                        eventType = EventPlatType.ScoreBonus;
                    }
                    else if (result < (lController.EndlessDiamondpercent + lController.EndlessScoreBonuspercent + lController.EndlessColorCirclepercent)) {
                        colorCircle = Instantiate(lController.ColorCircle, trans.position, Quaternion.identity);
                        colorCircle.transform.SetParent(lController.EventLobj.transform);
                        eventType = EventPlatType.Color;
                    }
                    else {
                        eventType = EventPlatType.Empty;
                    }
                }
            }
            else if (lController.playType == PlayType.NormalMode) {
                // Finds the first trapListinNormal entry whose range, shifted down by 20, contains
                // playerScore; if none matches, the trap chance stays 0. An entry with start 50,
                // end 100 and percent 10 gives a 10% chance for scores 30 through 80.
                int TrapPercent = 0;
                List<TrapPercent> trapListinNormal = lController.percentTrapListinNormal;
                for (int i = 0; i < trapListinNormal.Count; i++) {
                    if (lController.playerScore >= ((trapListinNormal[i].start - 20)) && lController.playerScore <= (trapListinNormal[i].end - 20)) {
                        TrapPercent = trapListinNormal[i].percent;
                        break;
                    }
                }
                if (Random.Range(0, 100) < TrapPercent) {
                    trap = Instantiate(lController.TrapObj, trans.position, Quaternion.identity);
                    trap.transform.SetParent(lController.EventLobj.transform);
                    eventType = EventPlatType.Trap;
                }
                else {
                    otherEventRandom();
                }
                // The bonus grows by percentSpeedBonusNormal per 50 plat collisions, using the
                // same integer division as the trap chance. When the z distance is non-zero it
                // cancels, so the next lines reduce to moveTime = curmoveTime / (1 + moveInc):
                // curmoveTime 0.6 and moveInc 0.5 give 0.4.
                ballController.moveInc = Mathf.FloorToInt(lController.platcollisionCount / 50) * lController.percentSpeedBonusNormal;
                float prepathx = (lController.plats[1].position.z - trans.position.z);
                float speed = ((lController.plats[1].position.z - trans.position.z) / ballController.curmoveTime);
                ballController.moveTime = prepathx / ((1 + ballController.moveInc) * speed);
            }
            else if (lController.playType == PlayType.MovingPlats) {
                // Same range lookup as the normal mode, on trapListinMoving.
                int TrapPercent = 0;
                List<TrapPercent> trapListinMoving = lController.percentTrapListinMoving;
                for (int i = 0; i < trapListinMoving.Count; i++) {
                    if (lController.playerScore >= (trapListinMoving[i].start - 20) && lController.playerScore <= (trapListinMoving[i].end -20)) {
                        TrapPercent = trapListinMoving[i].percent;
                        break;
                    }
                }
                if (Random.Range(0, 100) < TrapPercent) {
                    trap = Instantiate(lController.TrapObj, trans.position, Quaternion.identity);
                    trap.transform.SetParent(lController.EventLobj.transform);
                    eventType = EventPlatType.Trap;
                }
                else {
                    otherEventRandom();
                }
                // The bonus grows by percentSpeedBonusMoving per 50 collisions; moveTime follows
                // the same formula as the normal mode.
                ballController.moveInc = Mathf.FloorToInt(lController.platcollisionCount / 50) * lController.percentSpeedBonusMoving;
                float prepathx = (lController.plats[1].position.z - trans.position.z);
                float speed = ((lController.plats[1].position.z - trans.position.z) / ballController.curmoveTime);
                ballController.moveTime = prepathx / ((1 + ballController.moveInc) * speed);
            }
            else if (lController.playType == PlayType.FastMode) {
                int TrapPercent = 0;
                List<TrapPercent> trapListinFast = lController.percentTrapListinFast;
                for (int i = 0; i < trapListinFast.Count; i++) {
                    if (lController.playerScore >= ((trapListinFast[i].start - 20)) && lController.playerScore <= (trapListinFast[i].end - 20)) {
                        TrapPercent = trapListinFast[i].percent;
                        break;
                    }
                }
                if (Random.Range(0, 100) < TrapPercent) {
                    trap = Instantiate(lController.TrapObj, trans.position, Quaternion.identity);
                    trap.transform.SetParent(lController.EventLobj.transform);
                    eventType = EventPlatType.Trap;
                }
                else {
                    otherEventRandom();
                }

                // Fast mode applies a fixed bonus regardless of collisions.
                ballController.moveInc = lController.percentSpeedBonusFast;
                float prepathx = (lController.plats[1].position.z - trans.position.z);
                float speed = ((lController.plats[1].position.z - trans.position.z) / ballController.curmoveTime);
                ballController.moveTime = prepathx / ((1 + ballController.moveInc) * speed);
            }
            else if (lController.playType == PlayType.SlowMode) {
                int TrapPercent = 0;
                List<TrapPercent> trapListinSlow = lController.percentTrapListinSlow;
                for (int i = 0; i < trapListinSlow.Count; i++) {
                    if (lController.playerScore >= ((trapListinSlow[i].start - 20)) && lController.playerScore <= (trapListinSlow[i].end - 20)) {
                        TrapPercent = trapListinSlow[i].percent;
                        break;
                    }
                }
                if (Random.Range(0, 100) < TrapPercent) {
                    trap = Instantiate(lController.TrapObj, trans.position, Quaternion.identity);
                    trap.transform.SetParent(lController.EventLobj.transform);
                    eventType = EventPlatType.Trap;
                }
                else {
                    otherEventRandom();
                }
                // Slow mode also uses a fixed bonus. Since moveTime is divided by 1 + moveInc, a
                // negative bonus would lengthen it.
                ballController.moveInc = lController.percentSpeedBonusSlow;
                float prepathx = (lController.plats[1].position.z - trans.position.z);
                float speed = ((lController.plats[1].position.z - trans.position.z) / ballController.curmoveTime);
                ballController.moveTime = prepathx / ((1 + ballController.moveInc) * speed);
            }
        }
        else {
            eventType = EventPlatType.Empty;
        }
    }

    /// <summary>
    /// Picks a non-trap event from one roll, offering only kinds tied to the win condition. Diamond
    /// conditions mix diamonds and color circles, point-bonus conditions mix score and color
    /// circles, and any other condition offers color circles only.
    /// </summary>
    private void otherEventRandom() {
        int result = Random.Range(0, 100);
        if (lController.winCond == WinCondition.DontMissAnyDiamonds || lController.winCond == WinCondition.DontTouchAnyDiamonds) {
            if (result < lController.percentDiamond) {
                diamond = Instantiate(lController.DiamondObj, trans.position, Quaternion.identity);
                diamond.transform.SetParent(lController.EventLobj.transform);
                eventType = EventPlatType.Diamond;
            }
            else if (result < (lController.percentDiamond + lController.percentColorCircle)) {
                colorCircle = Instantiate(lController.ColorCircle, trans.position, Quaternion.identity);
                colorCircle.transform.SetParent(lController.EventLobj.transform);
                eventType = EventPlatType.Color;
            }
            else {
                eventType = EventPlatType.Empty;
            }
        }
        else if (lController.winCond == WinCondition.DontMissAnyPointBonus || lController.winCond == WinCondition.DontTouchAnyPointBonus) {
            if (result < lController.percentScoreBonus) {
                scoreCircle = Instantiate(lController.ScoreCircle, trans.position, Quaternion.identity);
                scoreCircle.transform.SetParent(lController.EventLobj.transform);
                eventType = EventPlatType.ScoreBonus;
            }
            else if (result < (lController.percentColorCircle + lController.percentScoreBonus)) {
                colorCircle = Instantiate(lController.ColorCircle, trans.position, Quaternion.identity);
                colorCircle.transform.SetParent(lController.EventLobj.transform);
                eventType = EventPlatType.Color;
            }
            else {
                eventType = EventPlatType.Empty;
            }
        }
        else {
            if (result < lController.percentColorCircle) {
                colorCircle = Instantiate(lController.ColorCircle, trans.position, Quaternion.identity);
                colorCircle.transform.SetParent(lController.EventLobj.transform);
                eventType = EventPlatType.Color;
            }
            else {
                eventType = EventPlatType.Empty;
            }
        }
    }
    #endregion
    #region --ReUse
    /// <summary>
    /// Retires this platform. Setting the type to Normal stops Update from starting more move
    /// cycles, and the platform rises 1 unit over half a second before Down runs. Meanwhile a fresh
    /// platform is instantiated under Env, and its OnEnable places it after the current last entry
    /// of plats.
    /// </summary>
    public void ReUse() {
        type = PlatType.Normal;
        trans.DOMoveY(1, 0.5f).SetRelative().OnComplete(Down);
        GameObject tmpPlat = Instantiate(lController.platPrefab, Vector3.zero, Quaternion.identity);
        tmpPlat.transform.SetParent(lController.Env.transform);
        tmpPlat.transform.rotation = Quaternion.Euler(0,0,0);
    }

    /// <summary>
    /// Sinks the platform back 1 unit, then ReEnable runs. State is reset and the event object
    /// destroyed as the descent begins.
    /// </summary>
    private void Down() {
        trans.DOMoveY(-1,0.5f).SetRelative().OnComplete(ReEnable);
        type = PlatType.Normal;
        eventType = EventPlatType.Empty;
        isStartPlat = false;
        move = false;

        if (diamond) {
            Destroy(diamond);
        }
        else if (trap) {
            Destroy(trap);
        }
        else if (colorCircle) {
            Destroy(colorCircle);
        }
        else if (scoreCircle) {
            Destroy(scoreCircle);
        }
    }

    /// <summary>
    /// Ends the rise-and-fall sequence by destroying the platform object, which also runs
    /// OnDisable.
    /// </summary>
    private void ReEnable() {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Clears the event and movement state but keeps the platform; with the type set to Normal,
    /// Update starts no new move cycles.
    /// </summary>
    public void DesAllEvent() {
        type = PlatType.Normal;
        eventType = EventPlatType.Empty;
        move = false;
        if (diamond) {
            Destroy(diamond);
        }
        else if (trap) {
            Destroy(trap);
        }
        else if (colorCircle) {
            Destroy(colorCircle);
        }
        else if (scoreCircle) {
            Destroy(scoreCircle);
        }
    }
    #endregion


}

/// <summary>
/// Normal keeps the previous height, difY also steps in y, and Moving swings in x through the
/// tweens in Update.
/// </summary>
public enum PlatType
{
    Normal,
    difY,
    Moving
}

/// <summary>
/// The kind of event object a platform holds; Empty means none.
/// </summary>
public enum EventPlatType
{
    Empty,
    Diamond,
    ScoreBonus,
    Trap,
    Color
}

/// <summary>
/// Side picked by RandomEventPos; only Left and Right give a non-zero eventPosCoord.
/// </summary>
public enum EventPos
{
    Middle,
    Left,
    Right
}

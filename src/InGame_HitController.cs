/*
 * Drives the on-screen hit controller for one stroke. Each frame it shrinks a guide ring toward
 * the ball's perfect timing, and the first forehand, backhand, guide, skill or leader-skill input
 * turns the ring's current size into a JUDGEMENT. Show switches the controller on for a state and
 * calls SetActiveRun, which resets buttons, overlays and the aiming arrow and places the hit zone
 * either at a fixed serve spot or over the ball's projected rally target. Pointer handlers filter
 * input through IsTouch or SkillEnable and forward it to InGame_ButtonEventChecker objects; on
 * release they call CheckJudgeForehand or CheckJudgeBackhand, which run DoJudge once per
 * activation under the isJudged flag. DoJudge stops the ball, plays the effect and overlay, and
 * records speed, drag timing and skill slot in public fields. Show(false) blocks input and fades
 * or immediately deactivates the controller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Awake only registers the instance; the real setup waits for the first Update, which calls
/// InitController and reads scene references such as TableTemplate.instance at that point.
/// </summary>
public class InGame_HitController : MonoBehaviour {
    /// <summary>
    /// Only the first instance to wake is stored here; later instances leave it unchanged.
    /// </summary>
    public static InGame_HitController instance = null;
    public Image imgHitzoneGuide;
    public Image imgGreatOver;
    public Image imgGoodOver;
    public Image imgBadOver;
    public Image Rally_imgGoodOver;
    public Image Rally_imgGreatOver;
    public Image LeaderSkill_imgGreatOver;
    public Image LeaderSkill_imgGoodOver;
    public Image LeaderSkill_imgBadOver;
    /// <summary>
    /// Current ring scale, and the value DoJudge grades; smaller means closer to the perfect
    /// moment. SetActiveRun resets it to hitGuideRatioMaxValue (4), and Update then recomputes it
    /// in the range 0 to 5.
    /// </summary>
    private float hitGuideRatio;
    private float hitGuideRatioMaxValue = 4;
    
    /// <summary>
    /// Multiplied by Time.deltaTime to form the Lerp factor in UpdateArrow. At 60 frames per second
    /// that is about 0.27, so the arrow covers roughly a quarter of its remaining turn each frame.
    /// </summary>
    private float arrowRotationSpeed = 16.0f;
    TableTemplate tableTemplate;

    private bool _isJudged = false;
    /// <summary>
    /// Both accessors lock the static Locker, so the lock is shared by every instance of this class
    /// rather than held per controller.
    /// </summary>
    public bool isJudged
    {
        get {
            lock (Locker)
            {
                return _isJudged;
            }            
        }
        set {
            lock(Locker)
            {
                _isJudged = value;
            }            
        }
    }
    /// <summary>
    /// Set true by Show(false). While it is true, UpdateJudge does nothing and IsTouch rejects
    /// rally touches. CheckJudge*, SetActiveRun and the LeaderSkillDef branch of Show set it back
    /// to false.
    /// </summary>
    private bool isActiveInput = false;

    /// <summary>
    /// The numeric values index HitZones in HitZonesShow and HitzoneSetAlpha, so Basic, Rally and
    /// LeaderSkillAtk must stay 0, 1 and 2 to match that array's order; LeaderSkillDef never
    /// indexes it.
    /// </summary>
    public enum State {
        Basic,
        Rally,
        LeaderSkillAtk,
        LeaderSkillDef
    }
    [HideInInspector]
    public P_POSITION position;
    [HideInInspector]
    public P_POSITION positionCharacter;
    [HideInInspector]
    public JUDGEMENT lastJudgement;
    [HideInInspector]
    public JUDGEMENT_TIME lastJudgementTime;
    [HideInInspector]
    public P_DIRECTION lastJudgeDirection;
    /// <summary>
    /// Hand used for the guide button: any value other than FOREHAND is judged as backhand. DoJudge
    /// plays the hit effect only when lastJudgeDirection equals this.
    /// </summary>
    [HideInInspector]
    public P_DIRECTION requireDirection;
    /// <summary>
    /// Update sets EARLY or LATE every frame from the sign of perfect timing minus ballJudgeValue;
    /// DoJudge replaces it with NONE when the ratio falls inside the bad band.
    /// </summary>
    [HideInInspector]
    public JUDGEMENT_FAIL fail_reason;
    [HideInInspector]
    public bool isLeaderSkillAttack;
    /// <summary>
    /// -1 means no skill; otherwise it is the isSkillEnable slot whose button released the stroke.
    /// </summary>
    [HideInInspector]
    public int skillIndex;
    /// <summary>
    /// Copied from the current checker's semi-hold ratio at judge time, and zeroed on each
    /// activation.
    /// </summary>
    [HideInInspector]
    public float ball_speedRatio;
    /// <summary>
    /// Slot layout: 0 forehand serve, 1 and 2 forehand normal skills 01 and 02, 3 backhand serve, 4
    /// and 5 backhand normal skills 01 and 02. SetSkillSlot, the reset methods and every skill
    /// pointer handler use this mapping.
    /// </summary>
    [HideInInspector]
    public bool[] isSkillEnable = new bool[6];
    private State _currentState;

    public RectTransform CanvasRect;
    public InGame_ButtonEventChecker btnForehand;
    public InGame_ButtonEventChecker btnBackhand;

    public InGame_ButtonEventChecker btnBackHandJoystick;
    public InGame_ButtonEventChecker btnForeHandJoystick;

    public InGame_ButtonEventChecker btnBackHandServeSkill01;
    public InGame_ButtonEventChecker btnForeHandServeSkill01;

    public InGame_ButtonEventChecker btnBackHandNormalSkill01;
    public InGame_ButtonEventChecker btnForeHandNormalSkill01;

    public InGame_ButtonEventChecker btnBackHandNormalSkill02;
    public InGame_ButtonEventChecker btnForeHandNormalSkill02;

    public InGame_ButtonEventChecker btnHitGuide;

    public Image serveSkillImg_f;
    public Image serveSkillImg_b;

    public Image normalSkill01Img_f;
    public Image normalSkill01Img_b;

    public Image normalSkill02Img_f;
    public Image normalSkill02Img_b;

    public GameObject pressLeaderSkill;
    public GameObject hitZone;

    private Vector3 guideRatio = Vector3.zero;
    /// <summary>
    /// Starts as a serve and changes only through the isServe setter. It selects the serve or rally
    /// branch in SetActiveRun, Update, IsTouch and the skill handlers.
    /// </summary>
    private bool _isServe = true;
    /// <summary>
    /// Vector3.zero means no rally target yet. Until SetActiveRun fills it from BallManager, Update
    /// skips moving the hit zone and IsTouch rejects rally touches.
    /// </summary>
    public Vector3 ballTargetPos = Vector3.zero;
    private float _normalizedHitGuideRatio;
    /// <summary>
    /// Starts at GlobalVariable.perfectTime. Each rally activation replaces it with BallManager's
    /// normalizedPerfect, while serve activations keep the last value.
    /// </summary>
    private float _perfectTiming = GlobalVariable.perfectTime;

    /// <summary>
    /// Arrow anchors for both table sides, taken from TableTemplate. The arrow starts at the anchor
    /// on the player's own side and points at anchors on the opposite side.
    /// </summary>
    private Transform b_Center;
    private Transform b_Left;
    private Transform b_Right;
    private Transform a_Center;
    private Transform a_Left;
    private Transform a_Right;
    private Quaternion _wantRotation;

    private GameObject arrow;
    private GameObject testBall;
    /// <summary>
    /// The arrow's authored X tilt in degrees. It is reapplied after every LookRotation so that
    /// turning the arrow keeps the tilt.
    /// </summary>
    private float arrwRotationX;

    private Canvas _mainCanvas = null;

    private bool isAwakeInit;
    /// <summary>
    /// Ensures the charge animation and effect fire once per activation; InitController,
    /// SetActiveRun and the LeaderSkillDef branch of Show clear it.
    /// </summary>
    private bool isForhandAnimation;

    public LeaderSkillGroup leaderSkillGroup;
    public leaderSkillShieldType _leaderSkillShieldType;
    public bool isServe { set { _isServe = value; } }
    public bool leaderSkilltouchSuccess { get; private set;}
    public State currentState { get { return _currentState; } }
    public GameObject[] HitZones;
    
    /// <summary>
    /// name selects which ratio InitController assigns (great, good or bad, compared after
    /// lowercasing). ShowGuideDetail compares ratio with hitGuideRatio to toggle the zone.
    /// </summary>
    [Serializable]
    public class HitZoneGroup {
        public string name;
        [HideInInspector]
        public float ratio;
        public GameObject zone;
    }
    public HitZoneGroup[] NormalHitZones;
    public HitZoneGroup[] RallyHitZones;
    public HitZoneGroup[] LeaderSkillHitZones;
    public HitZoneGroup NormalPerfectHitZone;
    public HitZoneGroup RallyPerfectHitZone;
    public HitZoneGroup LeaderSkillPerfectHitZone;


    private static object Locker = new object();

    void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
    }
    /// <summary>
    /// Clears the static instance if this object registered it.
    /// </summary>
    void OnDestroy(){
        if (instance == this)
            instance = null;
    }
    /// <summary>
    /// Runs once from the first Update. It copies touch-timing thresholds into the buttons, sizes
    /// the stroke buttons, caches the arrow anchors, forces the leader skill group active, and
    /// assigns the hit-zone ratios. The perfect zones all receive JudgeGreatRatio, the same value
    /// given to the great zones.
    /// </summary>
    void InitController()
    {
        _mainCanvas = GetComponentInParent<Canvas>();
        isJudged = false;
        isLeaderSkillAttack = false;
        isForhandAnimation = false;
        skillIndex = -1;
        ball_speedRatio = 0.0f;
        // Runs before the arrow is cached further down, so on this first call it can only reset
        // the joystick positions.
        ResetHitControl();

        btnForehand._longTouchTime = GlobalVariable.controller_longTouchTime;
        btnBackhand._longTouchTime = GlobalVariable.controller_longTouchTime;

        btnForehand._semi_longTouchTime = GlobalVariable.controller_semiTouchTime;
        btnBackhand._semi_longTouchTime = GlobalVariable.controller_semiTouchTime;

        btnBackHandServeSkill01._semi_longTouchTime = GlobalVariable.controller_semiTouchTime;
        btnForeHandServeSkill01._semi_longTouchTime = GlobalVariable.controller_semiTouchTime;

        btnBackHandNormalSkill01._semi_longTouchTime = GlobalVariable.controller_semiTouchTime;
        btnForeHandNormalSkill01._semi_longTouchTime = GlobalVariable.controller_semiTouchTime;

        btnBackHandNormalSkill02._semi_longTouchTime = GlobalVariable.controller_semiTouchTime;
        btnForeHandNormalSkill02._semi_longTouchTime = GlobalVariable.controller_semiTouchTime;

        btnHitGuide._longTouchTime = GlobalVariable.controller_longTouchTime;
        btnHitGuide._semi_longTouchTime = GlobalVariable.controller_semiTouchTime;

        // SetSize makes each stroke button half this controller's width while each keeps its own
        // height.
        RectTransform rect = GetComponent<RectTransform>();
        RectTransform forehand_rect = btnForehand.gameObject.GetComponent<RectTransform>();
        RectTransform backhand_rect = btnBackhand.gameObject.GetComponent<RectTransform>();
        SetSize(forehand_rect, rect);
        SetSize(backhand_rect, rect);

        tableTemplate = TableTemplate.instance;
        if (tableTemplate != null)
        {
            b_Center = tableTemplate.B_Center_Arrow;
            b_Left = tableTemplate.B_Left_Arrow;
            b_Right = tableTemplate.B_Right_Arrow;

            a_Center = tableTemplate.A_Center_Arrow;
            a_Left = tableTemplate.A_Left_Arrow;
            a_Right = tableTemplate.A_Right_Arrow;

            arrow = tableTemplate.Arrow;
            testBall = tableTemplate.Testball;

            // The rotation is captured before SetActiveRun ever turns the arrow, so arrwRotationX
            // holds the authored tilt.
            if (arrow != null)
            {
                arrwRotationX = arrow.transform.rotation.eulerAngles.x;
                _wantRotation = arrow.transform.rotation;
            }
        }
        // The group is switched on here whatever state the scene saved, ahead of the Begin call in
        // Show(LeaderSkillDef).
        if (leaderSkillGroup != null && !leaderSkillGroup.gameObject.activeSelf)
        {
            leaderSkillGroup.gameObject.SetActive(true);
        }
        HitZoneRatioPerfectModify(NormalPerfectHitZone, GlobalVariable.JudgeGreatRatio);
        HitZoneRatioPerfectModify(RallyPerfectHitZone, GlobalVariable.JudgeGreatRatio);
        HitZoneRatioPerfectModify(LeaderSkillPerfectHitZone, GlobalVariable.JudgeGreatRatio);

        // Zones whose names are not great, good or bad keep whatever ratio they already hold.
        HitZoneRatioModify("great", GlobalVariable.JudgeGreatRatio);
        HitZoneRatioModify("good", GlobalVariable.JudgeGoodRatio);
        HitZoneRatioModify("bad", GlobalVariable.JudgeBadRatio);
        
    }
    /// <summary>
    /// Looks up the zone whose lowercased name equals judgeValue in each of the three state arrays
    /// and sets the ratio on every match found; an array with no match is skipped. Only the zone
    /// name is lowercased, not judgeValue, so callers must pass a lowercase value.
    /// </summary>
    void HitZoneRatioModify(string judgeValue, float ratioValue)
    {
        List<HitZoneGroup> collects = new List<HitZoneGroup>();
        HitZoneGroup hitzone = ArrayUtil.Find(NormalHitZones, x => x.name.ToLower() == judgeValue);
        if (hitzone != null)
        {
            collects.Add(hitzone);
        }
        HitZoneGroup hitzoneRally = ArrayUtil.Find(RallyHitZones, x => x.name.ToLower() == judgeValue);
        if (hitzoneRally != null)
        {
            collects.Add(hitzoneRally);
        }
        HitZoneGroup hitzoneLeaderSkl = ArrayUtil.Find(LeaderSkillHitZones, x => x.name.ToLower() == judgeValue);
        if (hitzoneLeaderSkl != null)
        {
            collects.Add(hitzoneLeaderSkl);
        }
        collects.ForEach(x => {
            x.ratio = ratioValue;
        });
    }
    /// <summary>
    /// The ratio is set only when a zone object is assigned; a group without a zone keeps its
    /// previous ratio.
    /// </summary>
    void HitZoneRatioPerfectModify(HitZoneGroup hitzone, float ratio)
    {
        if(hitzone.zone != null)
        {
            hitzone.ratio = ratio;
        }
    }
    /// <summary>
    /// Puts both joysticks back at fixed anchored positions (-125,0 and 380,0) after
    /// PointDownJoysticControl has moved them under the finger, and hides the arrow.
    /// </summary>
    void ResetHitControl()
    {
        if(btnForeHandJoystick != null)
        {
            btnForeHandJoystick.GetComponent<RectTransform>().anchoredPosition = new Vector2(-125, 0);
        }
        if(btnBackHandJoystick != null)
        {
            btnBackHandJoystick.GetComponent<RectTransform>().anchoredPosition = new Vector2(380, 0);
        }
        if(arrow != null)
        {
            arrow.SetActive(false);
        }
    }
    /// <summary>
    /// Gives rectA half of rectB's width and keeps its own height, spreading the size change over
    /// the offsets by rectA's pivot. Example: rectB is 1000 wide, rectA is 300×200 with pivot
    /// (0.5,0.5). diff = (500,200)−(300,200) = (200,0), so offsetMin.x moves left 100 and
    /// offsetMax.x moves right 100. The width becomes 500 and the centre stays put.
    /// </summary>
    void SetSize(RectTransform rectA, RectTransform rectB) {
        Vector2 pivot = rectA.pivot;
        Vector2 diff = new Vector2(rectB.rect.width * 0.5f, rectA.rect.height) - rectA.rect.size;
        rectA.offsetMin = rectA.offsetMin - new Vector2(diff.x * pivot.x, diff.y * pivot.y);
        rectA.offsetMax = rectA.offsetMax + new Vector2(diff.x * (1f - pivot.x), diff.y * (1f - pivot.y));
    }
    /// <summary>
    /// Prepares one stroke attempt. It resets every input button and per-stroke flag, hides all
    /// judgement overlays, restarts the ring at its maximum and aims the arrow. It then shows
    /// either rally skills with a ball-tracking hit zone or serve skills with a fixed hit zone.
    /// </summary>
    public void SetActiveRun()
    {
        if (btnForehand != null)
        {
            btnForehand.Reset();
        }
        if (btnBackhand != null)
        {
            btnBackhand.Reset();
        }
        if (btnHitGuide != null)
        {
            btnHitGuide.Reset();
        }
        if (btnForeHandJoystick != null)
        {
            btnForeHandJoystick.Reset();
        }
        if(btnBackHandJoystick != null)
        {
            btnBackHandJoystick.Reset();
        }

        isJudged = false;
        isLeaderSkillAttack = false;
        isActiveInput = false;
        isForhandAnimation = false;
        skillIndex = -1;
        ball_speedRatio = 0.0f;

        imgGreatOver.gameObject.SetActive(false);
        imgGoodOver.gameObject.SetActive(false);
        imgBadOver.gameObject.SetActive(false);
        Rally_imgGoodOver.gameObject.SetActive(false);
        Rally_imgGreatOver.gameObject.SetActive(false);
        LeaderSkill_imgGreatOver.gameObject.SetActive(false);
        LeaderSkill_imgGoodOver.gameObject.SetActive(false);
        LeaderSkill_imgBadOver.gameObject.SetActive(false);
        hitGuideRatio = hitGuideRatioMaxValue;

        // The arrow is placed on the own-side anchor for position and faces the opposite side's
        // centre. y is zeroed so the arrow turns only about the vertical axis, and the stored tilt
        // is applied afterwards.
        if (arrow != null)
        {
            arrow.SetActive(true);

            if (position == P_POSITION.LEFT)
            {
                arrow.transform.position = Singleton<GameManager>.instance.GetMyTeamSide() == TEAM.A ? a_Left.position : b_Left.position;
            }
            else if (position == P_POSITION.RIGHT)
            {
                arrow.transform.position = Singleton<GameManager>.instance.GetMyTeamSide() == TEAM.A ? a_Right.position : b_Right.position;
            }
            else if (position == P_POSITION.CENTER)
            {
                arrow.transform.position = Singleton<GameManager>.instance.GetMyTeamSide() == TEAM.A ? a_Center.position : b_Center.position;
            }

            Vector3 vector3 = Vector3.zero;
            Vector3 targetPos = Singleton<GameManager>.instance.GetMyTeamSide() == TEAM.A ? b_Center.position : a_Center.position;

            vector3 = targetPos - arrow.transform.position;
            vector3.y = 0.0f;

            _wantRotation = Quaternion.LookRotation(vector3, Vector3.up) * Quaternion.AngleAxis(arrwRotationX, Vector3.right);

            arrow.transform.rotation = _wantRotation;

        }
        

        // Rally branch. Every zone starts hidden so that ShowGuideDetail can turn them on by
        // ratio. CalulatePerfectTime supplies the world point whose screen projection places the
        // hit zone, and Update repeats that projection every frame.
        if (!_isServe)
        {
            NormalSkillReset(true);
            ServeSkillReset(false);

            hitZone.SetActive(true);
            ArrayUtil.ForEach(NormalHitZones, x => { if (x.zone != null) { x.zone.SetActive(false);} });
            ArrayUtil.ForEach(RallyHitZones, x => { if (x.zone != null) { x.zone.SetActive(false); } });
            ArrayUtil.ForEach(LeaderSkillHitZones, x => { if (x.zone != null) { x.zone.SetActive(false); } });
            if (NormalPerfectHitZone.zone != null) { NormalPerfectHitZone.zone.SetActive(false); };
            if (RallyPerfectHitZone.zone != null) { RallyPerfectHitZone.zone.SetActive(false); };
            if (LeaderSkillPerfectHitZone.zone != null) { LeaderSkillPerfectHitZone.zone.SetActive(false); };

            ballTargetPos = BallManager.instance.CalulatePerfectTime();
            _perfectTiming = BallManager.instance.normalizedPerfect;
            Camera cam = CameraMamanger.instance.mainCamera;
            Vector2 anchorPos = cam.WorldToScreenPoint(ballTargetPos);
            hitZone.GetComponent<RectTransform>().anchoredPosition = ScreenToCenterCoordinate(anchorPos);
        }

        else
        {
            // Serve branch. The hit zone sits 200 units up on the side given by position. For the
            // centre position it goes opposite the character: 150 right for a left character, 150
            // left otherwise.
            NormalSkillReset(false);
            ServeSkillReset(true);
            if (position == P_POSITION.LEFT)
            {
                hitZone.GetComponent<RectTransform>().anchoredPosition = new Vector2(-250, 200);
            }
            else if (position == P_POSITION.RIGHT)
            {
                hitZone.GetComponent<RectTransform>().anchoredPosition = new Vector2(250, 200);
            }
            else
            {
                if (positionCharacter == P_POSITION.LEFT)
                {
                    hitZone.GetComponent<RectTransform>().anchoredPosition = new Vector2(150, 200);
                }
                else
                {
                    hitZone.GetComponent<RectTransform>().anchoredPosition = new Vector2(-150, 200);
                }
            }
        }

        if(testBall != null)
        {
            testBall.SetActive(true);
        }
    }

    /// <summary>
    /// reset decides whether the serve skill buttons are shown. Slots 0 and 3 decide whether those
    /// buttons take raycasts and animate, and whether their backgrounds are drawn at full or half
    /// alpha.
    /// </summary>
    private void ServeSkillReset(bool reset)
    {
        if (btnForeHandServeSkill01 != null)
        {
            btnForeHandServeSkill01.Reset();
            btnForeHandServeSkill01.gameObject.SetActive(reset);
            ControlSkillActive(btnForeHandServeSkill01.gameObject, isSkillEnable[0]);
        }


        if (btnBackHandServeSkill01 != null)
        {
            btnBackHandServeSkill01.Reset();
            btnBackHandServeSkill01.gameObject.SetActive(reset);
            ControlSkillActive(btnBackHandServeSkill01.gameObject, isSkillEnable[3]);
        }
        if (isSkillEnable[0])
        {
            ImageColor(serveSkillImg_f, Color.white);
        }
        else
        {
            ImageColor(serveSkillImg_f, Color.grey);
        }
        if (isSkillEnable[3])
        {
            ImageColor(serveSkillImg_b, Color.white);
        }
        else
        {
            ImageColor(serveSkillImg_b, Color.grey);
        }
    }
    /// <summary>
    /// Same pattern as ServeSkillReset for the two normal skills of each hand: slots 1 and 2 for
    /// forehand, 4 and 5 for backhand.
    /// </summary>
    private void NormalSkillReset(bool reset)
    {
        if (btnForeHandNormalSkill01 != null)
        {
            btnForeHandNormalSkill01.Reset();
            btnForeHandNormalSkill01.gameObject.SetActive(reset);
            ControlSkillActive(btnForeHandNormalSkill01.gameObject, isSkillEnable[1]);
        }

        if (btnBackHandNormalSkill01 != null)
        {
            btnBackHandNormalSkill01.Reset();
            btnBackHandNormalSkill01.gameObject.SetActive(reset);
            ControlSkillActive(btnBackHandNormalSkill01.gameObject, isSkillEnable[4]);
        }
        if (btnForeHandNormalSkill02 != null)
        {
            btnForeHandNormalSkill02.Reset();
            btnForeHandNormalSkill02.gameObject.SetActive(reset);
            ControlSkillActive(btnForeHandNormalSkill02.gameObject, isSkillEnable[2]);
        }

        if (btnBackHandNormalSkill02 != null)
        {
            btnBackHandNormalSkill02.Reset();
            btnBackHandNormalSkill02.gameObject.SetActive(reset);
            ControlSkillActive(btnBackHandNormalSkill02.gameObject, isSkillEnable[5]);
        }
        Color normalimage = Color.white;
        normalimage = isSkillEnable[1] ? Color.white : Color.grey;
        ImageColor(normalSkill01Img_f, normalimage);
        normalimage = isSkillEnable[2] ? Color.white : Color.grey;
        ImageColor(normalSkill02Img_f, normalimage);
        normalimage = isSkillEnable[4] ? Color.white : Color.grey;
        ImageColor(normalSkill01Img_b, normalimage);
        normalimage = isSkillEnable[5] ? Color.white : Color.grey;
        ImageColor(normalSkill02Img_b, normalimage);
    }

    /// <summary>
    /// The scale goes back to 1 because PointDownLeaderSkillBtn enlarges the button to 1.1.
    /// </summary>
    private void LeaderSkillReset(bool active)
    {
        if(pressLeaderSkill != null)
        {
            pressLeaderSkill.SetActive(active);
            pressLeaderSkill.transform.localScale = new Vector3(1, 1, 1);
        }
    }
    /// <summary>
    /// An enabled skill takes raycasts and replays its animation from the start. A disabled one
    /// ignores raycasts and is left stopped on the animation's end frame. Objects without an Image
    /// are left untouched.
    /// </summary>
    private void ControlSkillActive(GameObject btnSkill, bool active)
    {
        Image btn = btnSkill.GetComponent<Image>();
        if (btn != null)
        {
            btn.raycastTarget = active;
            Animation anm = btn.gameObject.GetComponent<Animation>();
            if (anm != null)
            {
                if (active)
                {
                    AnimUtil.SetPositionToBegin(anm, true);
                    AnimUtil.PlayAnimForward(anm, 1, true);
                }
                else
                {
                    AnimUtil.SetPositionToEnd(anm, true);
                    anm.Stop();
                }
            }
        }
    }

    /// <summary>
    /// Only the colour's alpha is used: grey gives 0.5 and any other colour gives 1.0. That alpha
    /// goes to every Image named SkillActiveBG or SkillActive, in any letter case, under the
    /// image's grandparent; the RGB of those images is kept.
    /// </summary>
    private void ImageColor(Image image, Color color)
    {
        if (image != null)
        {
            float alpha = color == Color.gray ? 0.5f : 1.0f;

            if(image.transform.parent != null && image.transform.parent.parent != null)
            {
                GameObject gameobj = image.transform.parent.parent.gameObject;
                Image[] bg_icons = gameobj.GetComponentsInChildren<Image>();
                ArrayUtil.ForEach(bg_icons, x => 
                {
                    if(x.name.Equals("SkillActiveBG", StringComparison.OrdinalIgnoreCase) ||
                        x.name.Equals("SkillActive", StringComparison.OrdinalIgnoreCase))
                    {
                        x.color = new Color(x.color.r, x.color.g, x.color.b, alpha);
                    }
                });
            }            
        }
    }

    /// <summary>
    /// Aims the arrow from the current button's input direction. x is scaled by |cos| of the
    /// direction's angle. Past +0.3 the arrow picks the opposite side's left anchor, past −0.3 the
    /// right anchor, and otherwise the centre. Example: direction (0.4,1) has an angle of about 68°
    /// and cos 0.37, so x becomes 0.15 and the centre is chosen. With no input the arrow keeps
    /// easing toward its last target.
    /// </summary>
    private void UpdateArrow()
    {
        if (arrow != null)
        {
            InGame_ButtonEventChecker instance = InGame_ButtonEventChecker.current;
            if (instance != null)
            {
                Vector3 direction = instance.GetInputDirection();
                if (direction != Vector3.zero)
                {
                    float x = direction.x;
                    float y = direction.y;

                    float angle = Mathf.Atan2(y, x);

                    x *= Mathf.Abs(Mathf.Cos(angle));
                    y *= Mathf.Abs(Mathf.Sin(angle));

                    float tolerance = 0.3f;

                    Vector3 vector3 = Vector3.zero;

                    
                    if (x > 0 && Mathf.Abs(x) > tolerance)
                    {
                        Vector3 targetPos = Singleton<GameManager>.instance.GetMyTeamSide() == TEAM.A ? b_Left.position : a_Left.position;

                        vector3 = targetPos - arrow.transform.position;
                        vector3.y = 0.0f;
                    }
                    else if (x < 0 && Mathf.Abs(x) > tolerance)
                    {
                        Vector3 targetPos = Singleton<GameManager>.instance.GetMyTeamSide() == TEAM.A ? b_Right.position : a_Right.position;

                        vector3 = targetPos - arrow.transform.position;
                        vector3.y = 0.0f;
                    }
                    else
                    {
                        Vector3 targetPos = Singleton<GameManager>.instance.GetMyTeamSide() == TEAM.A ? b_Center.position : a_Center.position;

                        vector3 = targetPos - arrow.transform.position;
                        vector3.y = 0.0f;
                    }
                    _wantRotation = Quaternion.LookRotation(vector3, Vector3.up) * Quaternion.AngleAxis(arrwRotationX, Vector3.right);
                }
            }
            arrow.transform.rotation = Quaternion.Lerp(arrow.transform.rotation, _wantRotation, Time.deltaTime * arrowRotationSpeed);
        }
    }

    /// <summary>
    /// The order of steps matters: lazy init, rally hit-zone tracking, the charge trigger, then
    /// UpdateJudge, which may judge during this frame. Once judged, the arrow, ball and ring stop
    /// updating, so the ring stays frozen at the judged size.
    /// </summary>
    void Update () {
        if(!isAwakeInit)
        {
            InitController();
            isAwakeInit = true;
        }

        if (!_isServe)
        {
            if (!ballTargetPos.Equals(Vector3.zero))
            {
                Camera cam = CameraMamanger.instance.mainCamera;
                Vector2 anchorPos = cam.WorldToScreenPoint(ballTargetPos);
                hitZone.GetComponent<RectTransform>().anchoredPosition = ScreenToCenterCoordinate(anchorPos);
            }
        }
        InGame_ButtonEventChecker current = InGame_ButtonEventChecker.current;
        if (current != null)
        {
            // Fires once per activation, when the held button's semi-hold ratio reaches
            // attack_animation_ballRatio. The forehand swing starts only in a rally, but the
            // charging effect also shows on serves.
            if (current.GetSemiHoldRatio() >= GlobalVariable.attack_animation_ballRatio)
            {
                if(!isForhandAnimation)
                {
                    if (!_isServe)
                    {
                        ActiveForeHandAnimation();
                    }
                    ShowChargingEffect(true);
                    isForhandAnimation = true;
                }
            }
        }
        UpdateJudge();
        if (isJudged)
        {
            return;
        }

        UpdateArrow();

        if (BallManager.instance == null)
        {
            return;
        }

        // PingPong folds the ball's progress about _perfectTiming, so val is the distance to the
        // perfect moment on either side, and the sign of diffzero tells early from late. Example:
        // with perfect 1.0, ballJudgeValue 0.8 gives val 0.2. ballJudgeValue 1.2 gives PingPong
        // 0.8 and val 0.2 again, with diffzero −0.2 marking it late. val/_perfectTiming then
        // passes through GetComputedValue and is scaled to 0..5.
        float diffzero = _perfectTiming - (BallManager.instance.ballJudgeValue);
        float val = _perfectTiming - Mathf.PingPong(BallManager.instance.ballJudgeValue, _perfectTiming);
        _normalizedHitGuideRatio = BallManager.instance.GetComputedValue(val / _perfectTiming);           
        hitGuideRatio = 5f * Mathf.Clamp01(_normalizedHitGuideRatio);

        // UpdateBall runs only while the stroke is unjudged; DoJudge calls SpeedZero at the moment
        // of judging.
        BallManager.instance.UpdateBall();

        fail_reason = diffzero > 0 ? JUDGEMENT_FAIL.EARLY : JUDGEMENT_FAIL.LATE;

        ShowGuideDetail();

        // The scale is written only when it changes. Only z is compared because all three axes are
        // always set together.
        if (imgHitzoneGuide.rectTransform.localScale.z != hitGuideRatio)
        {
            guideRatio.x = hitGuideRatio;
            guideRatio.y = hitGuideRatio;
            guideRatio.z = hitGuideRatio;
            imgHitzoneGuide.rectTransform.localScale = guideRatio;
        }
    }

    /// <summary>
    /// Toggles the zones of the current state. A zone shows while its ratio is below the ring size,
    /// and the perfect zone shows once the ring shrinks below its own ratio. For a ratio of 1.5,
    /// the great zone shows while hitGuideRatio is 2 and hides at 1. LeaderSkillDef toggles
    /// nothing.
    /// </summary>
    private void ShowGuideDetail()
    {
        if(currentState == State.Basic)
        {
            for (int i = 0; i < NormalHitZones.Length; i++)
            {
                bool active = NormalHitZones[i].ratio < hitGuideRatio ? true : false;
                if (NormalHitZones[i].zone != null)
                {
                    NormalHitZones[i].zone.SetActive(active);
                }
            }

            bool act = NormalPerfectHitZone.ratio > hitGuideRatio ? true : false;
            if (NormalPerfectHitZone.zone != null)
            {
                NormalPerfectHitZone.zone.SetActive(act);
            }
        }
        else if (currentState == State.Rally)
        {
            for (int i = 0; i < RallyHitZones.Length; i++)
            {
                bool active = RallyHitZones[i].ratio < hitGuideRatio ? true : false;
                if (RallyHitZones[i].zone != null)
                {
                    RallyHitZones[i].zone.SetActive(active);
                }
            }

            bool act = RallyPerfectHitZone.ratio > hitGuideRatio ? true : false;
            if (RallyPerfectHitZone.zone != null)
            {
                RallyPerfectHitZone.zone.SetActive(act);
            }
        }
        else if( currentState == State.LeaderSkillAtk)
        {
            for (int i = 0; i < LeaderSkillHitZones.Length; i++)
            {
                bool active = LeaderSkillHitZones[i].ratio < hitGuideRatio ? true : false;
                if (LeaderSkillHitZones[i].zone != null)
                {
                    LeaderSkillHitZones[i].zone.SetActive(active);
                }
            }

            bool act = LeaderSkillPerfectHitZone.ratio > hitGuideRatio ? true : false;
            if (LeaderSkillPerfectHitZone.zone != null)
            {
                LeaderSkillPerfectHitZone.zone.SetActive(act);
            }
        }
    }

    //press state: Hold 에서 발생 한다.
    private void UpdateJudge()
    {
        // Judging happens only while input is open. A forehand Hold takes priority over a backhand
        // Hold, then the guide button, whose hand comes from requireDirection.
        if (isActiveInput)
        {
            return;            
        }
        if (btnForehand.pressState == InGame_ButtonEventChecker.PressState.Hold)
        {
            CheckJudgeForehand();
        }
        else if (btnBackhand.pressState == InGame_ButtonEventChecker.PressState.Hold)
        {
            CheckJudgeBackhand();
        }
        else if(btnHitGuide.pressState == InGame_ButtonEventChecker.PressState.Hold)
        {
            if(requireDirection == P_DIRECTION.FOREHAND)
            {
                CheckJudgeForehand();
            }
            else
            {
                CheckJudgeBackhand();
            }
        }
    }
    /// <summary>
    /// The isJudged guard lets only the first call per activation count. lastJudgeDirection is set
    /// before DoJudge because DoJudge's effect check and DoDragDirection both read it.
    /// </summary>
    public void CheckJudgeForehand()
    {        
        if (isJudged)
        {
            return;            
        }
        
        lastJudgeDirection = P_DIRECTION.FOREHAND;

        DoJudge();
        isJudged = true;
        isActiveInput = false;
    }

    public void CheckJudgeBackhand()
    {
        if (isJudged)
        {
            return;            
        }

        lastJudgeDirection = P_DIRECTION.BACKHAND;

        DoJudge();
        isJudged = true;
        isActiveInput = false;
    }

    /// <summary>
    /// Keyboard path for the hittable states: the left arrow key judges a backhand and the right
    /// arrow key a forehand, then the controller is hidden.
    /// </summary>
    void UpdateKeyDown()
    {
        if (_currentState == State.Basic || _currentState == State.Rally || _currentState == State.LeaderSkillAtk)
        {
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                CheckJudgeBackhand();
                Show(false);
            }
            else if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                CheckJudgeForehand();
                Show(false);
            }
        }
    }
    /// <summary>
    /// Ending callback of the leader-skill defence. It marks the stroke judged so that Update
    /// stops, clears the input block, resumes the paused in-game animations and ends the cut scene.
    /// </summary>
    public void TouchLeaderSkillEnd()
    {                
        isJudged = true;
        isActiveInput = false;
        InGameManager.instance.InGameObjectsAnimationPause(false,false,TEAM.DEFAULT);
        CameraMamanger.instance.cutSceneEnd();
        TEAM team = Singleton<GameManager>.instance.GetMyTeamSide();
    }

    /// <summary>
    /// Hides every HitZones entry and then shows the one indexed by the state's value.
    /// </summary>
    public void HitZonesShow(State state)
    {
        ArrayUtil.ForEach(HitZones, (GameObject s) => {
            s.SetActive(false);
        });
        // hitzone이 단순 궁극기 표시만할때 null 오류
        if (state != State.LeaderSkillDef)
            HitZones[(int)state].SetActive(true);
    }
    /// <summary>
    /// Offline games reject every touch here. On a serve only a finished judgement blocks input. In
    /// a rally, input is also blocked after Show(false) and before SetActiveRun has computed
    /// ballTargetPos.
    /// </summary>
    private bool IsTouch()
    {
        if (Singleton<GameManager>.instance.gameType == GAME_TYPE.OFFLINE)
        {
            return false;
        }

        if (_isServe)
        {
            if (isJudged)
            {
                return false;
            }
        }
        else
        {
            if (isActiveInput)
            {
                return false;
            }

            if (isJudged)
            {
                return false;
            }

            if (ballTargetPos.Equals(Vector3.zero))
            {
                return false;
            }
        }
        return true;
    }
    // press forehand button
    public void PointDownForehand(BaseEventData bed)
    {
        if (IsTouch() == false)
        {
            return;
        }
        // The cast assumes the event carries pointer data; any other BaseEventData throws
        // InvalidCastException.
        PointerEventData ped = (PointerEventData)bed;        
        PointDownForeHand(ped);
    }
    // press backhand button
    public void PointDownBackhand(BaseEventData bed)
    {
        if (IsTouch() == false)
        {
            return;
        }
        PointerEventData ped = (PointerEventData)bed;
        PointDownBackHand(ped);
    }

    /// <summary>
    /// Forwards the press to the forehand checker and, when a joystick exists, moves that joystick
    /// under the finger.
    /// </summary>
    void PointDownForeHand(PointerEventData ped)
    {
        if (btnForehand != null)
        {
            btnForehand.OnPointerDown(ped);
        }
        if (btnForeHandJoystick != null)
        {
            PointDownJoysticControl(ped, btnForeHandJoystick, btnForehand);
        }
    }
    void PointDownBackHand(PointerEventData ped)
    {
        if (btnBackhand != null)
        {
            btnBackhand.OnPointerDown(ped);
        }

        // Both checks are needed because PointDownJoysticControl reads btnBackhand's
        // RectTransform.
        if (btnBackHandJoystick != null && btnBackhand != null)
        {
            PointDownJoysticControl(ped, btnBackHandJoystick, btnBackhand);
        }
    }

    // drag forehand button
    public void PointDragForehand(BaseEventData bed)
    {
        if (IsTouch() == false)
        {
            return;
        }
        PointerEventData ped = (PointerEventData)bed;
        if (btnForehand != null)
        {
            btnForehand.OnDrag(ped);
        }
        if (btnForeHandJoystick != null)
        {
            btnForeHandJoystick.OnDrag(ped);
        }
    }
    // drag backhand button
    public void PointDragBackhand(BaseEventData bed)
    {
        if (IsTouch() == false)
        {
            return;
        }
        PointerEventData ped = (PointerEventData)bed;
        if (btnBackhand != null)
        {
            btnBackhand.OnDrag(ped);
        }

        if (btnBackHandJoystick != null)
        {
            btnBackHandJoystick.OnDrag(ped);
        }
    }
    // press up forehand button
    public void PointUpForehand(BaseEventData bed)
    {
        if (IsTouch() == false)
        {
            return;
        }
        PointerEventData ped = (PointerEventData)bed;
        PointUpForeHand(ped);
    }
    // press up backhand button
    public void PointUpBackhand(BaseEventData bed)
    {
        if (IsTouch() == false)
        {
            return;
        }
        PointerEventData ped = (PointerEventData)bed;
        PointUpBackHand(ped);
    }
    /// <summary>
    /// Release is the normal stroke trigger. Both checkers receive the pointer-up before the
    /// forehand judge runs.
    /// </summary>
    void PointUpForeHand(PointerEventData ped)
    {
        if (btnForehand != null)
        {
            btnForehand.OnPointerUp(ped);
        }
        if (btnForeHandJoystick != null)
        {
            btnForeHandJoystick.OnPointerUp(ped);
        }

        CheckJudgeForehand();
    }
    void PointUpBackHand(PointerEventData ped)
    {
        if (btnBackhand != null)
        {
            btnBackhand.OnPointerUp(ped);
        }
        if (btnBackHandJoystick != null)
        {
            btnBackHandJoystick.OnPointerUp(ped);
        }
        CheckJudgeBackhand();
    }

    // press down guide  
    public void PointDownGuide(BaseEventData bed)
    {
        if (IsTouch() == false)
        {
            return;
        }
        PointerEventData ped = (PointerEventData)bed;
        if (btnHitGuide != null)
        {
            btnHitGuide.OnPointerDown(ped);
        }
    }
    // press up guide
    public void PointUpGuide(BaseEventData bed)
    {
        if (IsTouch() == false)
        {
            return;
        }
        PointerEventData ped = (PointerEventData)bed;
        if (btnHitGuide != null)
        {
            btnHitGuide.OnPointerUp(ped);
        }

        // The guide stroke's hand follows requireDirection, so the effect check in DoJudge passes
        // whenever requireDirection is FOREHAND or BACKHAND.
        if (requireDirection == P_DIRECTION.FOREHAND)
        {
            CheckJudgeForehand();
        }
        else
        {
            CheckJudgeBackhand();
        }
    }

    // drag hitguide
    public void PointDragGuide(BaseEventData bed)
    {
        if (IsTouch() == false)
        {
            return;
        }
        PointerEventData ped = (PointerEventData)bed;
        if (btnHitGuide != null)
        {
            btnHitGuide.OnDrag(ped);
        }
    }
    /// <summary>
    /// Looks up the local team's active player and that player's active character; a missing player
    /// or character does nothing. A team key absent from the dictionary makes the indexer throw
    /// KeyNotFoundException.
    /// </summary>
    private void ShowChargingEffect(bool charging)
    {
        TEAM team = Singleton<GameManager>.instance.GetMyTeamSide();
        Dictionary<TEAM, Team> teams = Singleton<GameManager>.instance.team;
        ClientPlayer mycPlayer = teams[team].GetActiveCPlayer();
        if(mycPlayer != null)
        {
            if (mycPlayer.GetActiveChar() != null)
            {
                mycPlayer.GetActiveChar().ShowChargingEffect(charging);
            }
        }
    }
    /// <summary>
    /// Returns whether a character received CmdForeHandState with this controller's position.
    /// </summary>
    private bool ActiveForeHandAnimation()
    {
        bool activeAnimation = false;
        TEAM _myTeam = Singleton<GameManager>.instance.GetMyTeamSide();
        Dictionary<TEAM, Team> _teams = Singleton<GameManager>.instance.team;
        ClientPlayer mycPlayer = _teams[_myTeam].GetActiveCPlayer();
        if (mycPlayer != null)
        {
            if (mycPlayer.GetActiveChar() != null)
            {
                mycPlayer.GetActiveChar().CmdForeHandState(position);
                activeAnimation = true;
            }
        }
        return activeAnimation;
    }

    /// <summary>
    /// Converts the touch into the button's local space and anchors the joystick there, offset by
    /// half its size to the right and down. With sizeDelta (200,200) it lands at localPoint +
    /// (100,−100). Nothing moves if the conversion fails.
    /// </summary>
    private void LocateJoystick(PointerEventData ped, RectTransform joystick_rectTransform, RectTransform button_rectTransform, Vector2 localPoint)
    {
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(button_rectTransform, ped.position, ped.pressEventCamera, out localPoint))
        {
            if (joystick_rectTransform != null)
            {
                joystick_rectTransform.anchoredPosition = localPoint + new Vector2(joystick_rectTransform.sizeDelta.x * 0.5f, joystick_rectTransform.sizeDelta.y * -0.5f);
            }
        }
    }
    /// <summary>
    /// The joystick is activated and moved before it receives the press, so the press lands at its
    /// new location.
    /// </summary>
    private void PointDownJoysticControl(PointerEventData ped, InGame_ButtonEventChecker eventChecker, InGame_ButtonEventChecker btnControl)
    {
        eventChecker.gameObject.SetActive(true);
        Vector2 localPoint = Vector2.zero;
        RectTransform joystick_rectTransform = eventChecker.gameObject.GetComponent<RectTransform>();
        RectTransform button_rectTransform = btnControl.gameObject.GetComponent<RectTransform>();
        LocateJoystick(ped, joystick_rectTransform, button_rectTransform, localPoint);
        eventChecker.OnPointerDown(ped);
    }
    /// <summary>
    /// True when any forehand slot (0–2) is enabled; IsBackHandSkillEnable does the same for slots
    /// 3–5.
    /// </summary>
    public bool IsForeHandSkillEnable()
    {
        return isSkillEnable[0] || isSkillEnable[1] || isSkillEnable[2];
    }
    public bool IsBackHandSkillEnable()
    {
        return isSkillEnable[3] || isSkillEnable[4] || isSkillEnable[5];
    }

    /// <summary>
    /// Gate for every skill pointer handler: the IsTouch rules plus the slot flag. skill_type must
    /// be 0–5, or the array index throws.
    /// </summary>
    private bool SkillEnable(int skill_type)
    {
        if (IsTouch() == false)
        {
            return false;
        }

        if (isSkillEnable[skill_type] == false)
        {
            return false;
        }

        return true;
    }

    public void PointDownSkillForeHand01(BaseEventData bed)
    {
        // Slot 0 on a serve and slot 1 in a rally; the release and drag handlers repeat the same
        // choice so all three reach the same button.
        int skill_type = _isServe ? 0 : 1;
        if (SkillEnable(skill_type) == false)
        {
            return;
        }
        PointerEventData ped = (PointerEventData)bed;
        if(_isServe == false)
        {
            if (btnForeHandNormalSkill01 != null)
            {
                btnForeHandNormalSkill01.OnPointerDown(ped);
            }
        }
        else
        {
            if (btnForeHandServeSkill01 != null)
            {
                btnForeHandServeSkill01.OnPointerDown(ped);
            }
        }
    }
    public void PointDownSkillForeHand02(BaseEventData bed)
    {
        // Slot 2 exists only as a normal skill, so no serve check is made.
        int skill_type = 2;
        if (SkillEnable(skill_type) == false)
        {
            return;
        }
        PointerEventData ped = (PointerEventData)bed;
        if (btnForeHandNormalSkill02 != null)
        {
            btnForeHandNormalSkill02.OnPointerDown(ped);
        }
    }
    public void PointDownSkillBackHand01(BaseEventData bed)
    {
        int skill_type = _isServe == false ? 4 : 3;
        if (SkillEnable(skill_type) == false)
        {
            return;
        }
        PointerEventData ped = (PointerEventData)bed;
        if (_isServe == false)
        {
            if (btnBackHandNormalSkill01 != null)
            {
                btnBackHandNormalSkill01.OnPointerDown(ped);
            }
        }
        else
        {
            if (btnBackHandServeSkill01 != null)
            {
                btnBackHandServeSkill01.OnPointerDown(ped);
            }
        }
    }
    public void PointDownSkillBackHand02(BaseEventData bed)
    {
        int skill_type = 5;
        if (SkillEnable(skill_type) == false)
        {
            return;
        }
        if (btnBackHandNormalSkill02 != null)
        {
            PointerEventData ped = (PointerEventData)bed;
            btnBackHandNormalSkill02.OnPointerDown(ped);
        }
    }
    
    /// <summary>
    /// A skill release stores its slot in skillIndex and then judges as a forehand, so the judged
    /// stroke carries the skill that fired it.
    /// </summary>
    public void PointUpSkillForeHand01(BaseEventData bed)
    {
        int skill_type = _isServe ? 0 : 1;
        if (SkillEnable(skill_type) == false)
        {
            return;
        }
        PointerEventData ped = (PointerEventData)bed;
        if (_isServe == false)
        {
            if (btnForeHandNormalSkill01 != null)
            {
                btnForeHandNormalSkill01.OnPointerUp(ped);
            }
        }
        else
        {
            if (btnForeHandServeSkill01 != null)
            {
                btnForeHandServeSkill01.OnPointerUp(ped);
            }
        }
        skillIndex = _isServe ? 0 : 1;
        CheckJudgeForehand();
    }

    public void PointUpSkillForeHand02(BaseEventData bed)
    {
        int skill_type = 2;
        if (SkillEnable(skill_type) == false)
        {
            return;
        }
        if (btnForeHandNormalSkill02 != null)
        {
            PointerEventData ped = (PointerEventData)bed;
            btnForeHandNormalSkill02.OnPointerUp(ped);
        }
        skillIndex = 2;
        CheckJudgeForehand();
    }
    public void PointUpSkillBackHand01(BaseEventData bed)
    {
        int skill_type = _isServe == false ? 4 : 3;
        if (SkillEnable(skill_type) == false)
        {
            return;
        }
        PointerEventData ped = (PointerEventData)bed;
        if (_isServe == false)
        {
            if (btnBackHandNormalSkill01 != null)
            {
                btnBackHandNormalSkill01.OnPointerUp(ped);
            }
        }
        else
        {
            if (btnBackHandServeSkill01 != null)
            {
                btnBackHandServeSkill01.OnPointerUp(ped);
            }
        }
        // Slot 3 on a serve and slot 4 in a rally, matching the press handler.
        skillIndex = _isServe == false ? 4 : 3;
        CheckJudgeBackhand();
    }
    public void PointUpSkillBackHand02(BaseEventData bed)
    {
        int skill_type = 5;
        if (SkillEnable(skill_type) == false)
        {
            return;
        }
        if (btnBackHandNormalSkill02 != null)
        {
            PointerEventData ped = (PointerEventData)bed;
            btnBackHandNormalSkill02.OnPointerUp(ped);
        }
        skillIndex = 5;
        CheckJudgeBackhand();
    }
    public void PointDragSkillForeHand01(BaseEventData bed)
    {
        int skill_type = _isServe ? 0 : 1;
        if (SkillEnable(skill_type) == false)
        {
            return;
        }
        PointerEventData ped = (PointerEventData)bed;
        if (_isServe == false)
        {
            if (btnForeHandNormalSkill01 != null)
            {
                btnForeHandNormalSkill01.OnDrag(ped);
            }
        }
        else
        {
            if (btnForeHandServeSkill01 != null)
            {
                btnForeHandServeSkill01.OnDrag(ped);
            }
        }
    }
    public void PointDragSkillForeHand02(BaseEventData bed)
    {
        int skill_type = 2;
        if (SkillEnable(skill_type) == false)
        {
            return;
        }
        if (btnForeHandNormalSkill02 != null)
        {
            PointerEventData ped = (PointerEventData)bed;
            btnForeHandNormalSkill02.OnDrag(ped);
        }
    }
    public void PointDragSkillBackHand01(BaseEventData bed)
    {
        int skill_type = _isServe == false ? 4 : 3;
        if (SkillEnable(skill_type) == false)
        {
            return;
        }
        PointerEventData ped = (PointerEventData)bed;
        if (_isServe == false)
        {
            if (btnBackHandNormalSkill01 != null)
            {
                btnBackHandNormalSkill01.OnDrag(ped);
            }
        }
        else
        {
            if (btnBackHandServeSkill01 != null)
            {
                btnBackHandServeSkill01.OnDrag(ped);
            }
        }
    }
    public void PointDragSkillBackHand02(BaseEventData bed)
    {
        int skill_type = 5;
        if (SkillEnable(skill_type) == false)
        {
            return;
        }
        if (btnBackHandNormalSkill02 != null)
        {
            PointerEventData ped = (PointerEventData)bed;
            btnBackHandNormalSkill02.OnDrag(ped);
        }
    } 

    /// <summary>
    /// When skills[skilltype].IsNull() is false, the icon and its grandparent container are shown
    /// and the sprite is loaded from icon_res through ResourceManager; otherwise both are hidden.
    /// </summary>
    void LoadSprite(Character pPlayerCharacter, int skilltype, Image image)
    {
        if (image != null)
        {
            if (pPlayerCharacter.skills[skilltype].IsNull() == false)
            {
                SpriteSetActive(image, true);
                image.gameObject.SetActive(true);
                image.sprite = ResourceManager.Load<Sprite>(pPlayerCharacter.skills[skilltype].icon_res);
            }
            else
            {
                SpriteSetActive(image, false);
                image.gameObject.SetActive(false);
            }
        }
    }

    private void SpriteSetActive(Image image, bool active)
    {
        if (image.transform.parent != null && image.transform.parent.parent != null)
        {
            GameObject gameobj = image.transform.parent.parent.gameObject;
            gameobj.SetActive(active);
        }
    }

    /// <summary>
    /// Fills all six icons using the isSkillEnable slot mapping.
    /// </summary>
    public void SetSkillSlot(Character pPlayerCharacter)
    {
        LoadSprite(pPlayerCharacter, 0, serveSkillImg_f);
        LoadSprite(pPlayerCharacter, 3, serveSkillImg_b);
        LoadSprite(pPlayerCharacter, 1, normalSkill01Img_f);

        LoadSprite(pPlayerCharacter, 4, normalSkill01Img_b);
        LoadSprite(pPlayerCharacter, 2, normalSkill02Img_f);
        LoadSprite(pPlayerCharacter, 5, normalSkill02Img_b);
    }

    /// <summary>
    /// The leader-skill attack fires on press, not release: the button grows to 1.1,
    /// isLeaderSkillAttack is set and a forehand judge runs at once.
    /// </summary>
    public void PointDownLeaderSkillBtn(BaseEventData bed)
    {
        if (IsTouch() == false)
        {
            return;
        }
        if (pressLeaderSkill != null)
        {
            pressLeaderSkill.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        }
        isLeaderSkillAttack = true;
        CheckJudgeForehand();
    }

    /// <summary>
    /// Only restores the scale, because the stroke was already judged on press.
    /// </summary>
    public void PointUpLeaderSkillBtn(BaseEventData bed)
    {
        if (IsTouch() == false)
        {
            return;
        }
        if (pressLeaderSkill != null)
        {
            pressLeaderSkill.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    /// <summary>
    /// Grades hitGuideRatio against strict less-than thresholds, so a value exactly on a threshold
    /// falls into the worse grade. For example, a ratio equal to JudgeGreatRatio grades as GOOD or
    /// worse.
    /// </summary>
    public void DoJudge()
    {
        if (hitGuideRatio < GlobalVariable.JudgePerfectRatio)
        {
            lastJudgement = JUDGEMENT.PERFECT;
        }        
        else if (hitGuideRatio < GlobalVariable.JudgeGreatRatio)
        {
            lastJudgement = JUDGEMENT.GREAT;
        }
        else if (hitGuideRatio < GlobalVariable.JudgeGoodRatio)
        {
            lastJudgement = JUDGEMENT.GOOD;
        }
        else if (hitGuideRatio < GlobalVariable.JudgeBadRatio)
        {
            lastJudgement = JUDGEMENT.BAD;
        }        
        else
        {
            lastJudgement = JUDGEMENT.FAIL;
        }

        // Inside the bad band the stroke counts as a hit, so the EARLY/LATE value from Update is
        // cleared; a FAIL keeps it.
        if (hitGuideRatio < GlobalVariable.JudgeBadRatio)
        {
            fail_reason = JUDGEMENT_FAIL.NONE;
        }

        if(BallManager.instance != null)
        {
            BallManager.instance.SpeedZero();
            testBall = TableTemplate.instance.Testball;
            if (testBall != null)
            {
                testBall.transform.position = BallManager.instance.GetBallPos();
                Sfx sfx = testBall.GetComponent<Sfx>();
                if (sfx != null)
                {
                    // The effect plays only for results better than FAIL that are struck with the
                    // required hand. Its key is the lowercase enum name for BAD and above, and
                    // normal for any value between FAIL and BAD. The test ball's existing
                    // particles are switched off before the callback activates and plays the
                    // chosen effect.
                    if (((int)lastJudgement) > ((int)JUDGEMENT.FAIL) && (requireDirection == lastJudgeDirection))
                    {
                        string lowername = ((int)lastJudgement) >= ((int)JUDGEMENT.BAD) ? lastJudgement.ToString().ToLower() : "normal";
                        sfx.SetParticlesActive(false);
                        sfx.SetParam(lowername, (GameObject go) => {
                            if (go != null)
                            {
                                if (go.activeSelf == false)
                                {
                                    go.SetActive(true);
                                }
                                ParticleSystem partSys = go.GetComponent<ParticleSystem>();
                                if (partSys != null)
                                {
                                    partSys.Play();
                                }
                            }
                        });
                    }
                }
            }
        }
        ShowChargingEffect(false);
        ShowJudge(lastJudgement);

        // ball_speedRatio must be read before DoDragDirection, which clears
        // InGame_ButtonEventChecker.current.
        InGame_ButtonEventChecker current = InGame_ButtonEventChecker.current;
        if (current != null)
        {
            ball_speedRatio = current.GetSemiHoldRatio();
        }

        DoDragDirection();

        UpdateHoldSkill();        

    }
    
    /// <summary>
    /// Applies the same thresholds as DoJudge without side effects, so a ratio can be graded ahead
    /// of time.
    /// </summary>
    public JUDGEMENT GetPreJudgeValue(float ratio)
    {
        if (ratio < GlobalVariable.JudgePerfectRatio)
        {
            return JUDGEMENT.PERFECT;
        }
        else if (ratio < GlobalVariable.JudgeGreatRatio)
        {
            return JUDGEMENT.GREAT;
        }
        else if (ratio < GlobalVariable.JudgeGoodRatio)
        {
            return JUDGEMENT.GOOD;
        }
        else if (ratio < GlobalVariable.JudgeBadRatio)
        {
            return JUDGEMENT.BAD;
        }
        else
        {
            return JUDGEMENT.FAIL;
        }
    }

    /// <summary>
    /// Maps the drag's x, scaled and tested against 0.3 as in UpdateArrow, to timing. A right drag
    /// is AFTER for a backhand and BEFORE for a forehand, a left drag is the reverse, and a
    /// near-vertical drag is PERFECT. With no drag, lastJudgementTime keeps its previous value, but
    /// the current checker is cleared in both cases.
    /// </summary>
    private void DoDragDirection()
    {
        InGame_ButtonEventChecker current = InGame_ButtonEventChecker.current;
        if (current != null)
        {
            Vector3 direction = current.GetInputDirection();
            if (direction != Vector3.zero)
            {
                float x = direction.x;
                float y = direction.y;

                float angle = Mathf.Atan2(y, x);

                x *= Mathf.Abs(Mathf.Cos(angle));
                y *= Mathf.Abs(Mathf.Sin(angle));

                float tolerance = 0.3f;

                if (x > 0 && Mathf.Abs(x) > tolerance)
                {
                    if(lastJudgeDirection == P_DIRECTION.BACKHAND)
                    {
                        lastJudgementTime = JUDGEMENT_TIME.AFTER;
                    }
                    else
                    {
                        lastJudgementTime = JUDGEMENT_TIME.BEFORE;
                    }
                }
                else if (x < 0 && Mathf.Abs(x) > tolerance)
                {
                    if (lastJudgeDirection == P_DIRECTION.BACKHAND)
                    {
                        lastJudgementTime = JUDGEMENT_TIME.BEFORE;
                    }
                    else
                    {
                        lastJudgementTime = JUDGEMENT_TIME.AFTER;
                    }
                }
                else
                {
                    lastJudgementTime = JUDGEMENT_TIME.PERFECT;
                }

                string pos = Mathf.Abs(x) <= tolerance ? "center" : (x > 0) ? "right" : "left";
            }
            InGame_ButtonEventChecker.current = null;

        }
    }

    public void UpdateHoldSkill()
    {
        string hold_skill = "none";
        if (skillIndex >= 0)
        {
            hold_skill = ((SKILL_TYPE)skillIndex).ToString();
        }
    }

    /// <summary>
    /// Inverse of GetPreJudgeValue: returns a random ratio from the judgement's band, with FAIL
    /// drawn between JudgeBadRatio and 1.9. Any other value returns 1.0.
    /// </summary>
    public static float GetValueByJudge(JUDGEMENT judge)
    {
        float value = 1.0f;
        switch (judge)
        {
            case JUDGEMENT.PERFECT:
                {
                    return UnityEngine.Random.Range(0f, GlobalVariable.JudgePerfectRatio);
                }
            case JUDGEMENT.GREAT:
                {
                    return UnityEngine.Random.Range(GlobalVariable.JudgePerfectRatio, GlobalVariable.JudgeGreatRatio);
                }
            case JUDGEMENT.GOOD:
                {
                    return UnityEngine.Random.Range(GlobalVariable.JudgeGreatRatio, GlobalVariable.JudgeGoodRatio);
                }
            case JUDGEMENT.BAD:
                {
                    return UnityEngine.Random.Range(GlobalVariable.JudgeGoodRatio, GlobalVariable.JudgeBadRatio);
                }
            case JUDGEMENT.FAIL:
                {
                    return UnityEngine.Random.Range(GlobalVariable.JudgeBadRatio, 1.9f);
                }
        }

        return value;
    }

    /// <summary>
    /// The state is recorded first, so ShowGuideDetail and ShowJudge follow it even when the
    /// controller is being switched off.
    /// </summary>
    public void Show(bool isOn, State state = State.Basic, bool isImmediateOff = false)
    {
        _currentState = state;
        if (isOn)
        {
            switch (state)
            {
                case State.Basic:
                case State.Rally:
                case State.LeaderSkillAtk:
                    {
                        // 재사용 장비라 이전 처리가 남아 있는 경우
                        CancelInvoke("InvokeDelayedDeactive");

                        // For the leader-skill attack, the hit zone and this object are first
                        // deactivated. SetComponentState and SetActiveRun then reactivate the
                        // object, and the hit zone comes back only if SetActiveRun takes its rally
                        // branch.
                        if(state == State.LeaderSkillAtk)
                        {
                            InvokeDelayedDeactive();
                            LeaderSkillReset(true);
                        }
                        else
                        {
                            // A zero-duration fade to full alpha undoes any fade-out left by an
                            // earlier Show(false).
                            HitzoneSetAlpha(1.0f, 0f, state);
                            LeaderSkillReset(false);
                        }
                        SetComponentState(true, true);
                        SetActiveRun();
                        break;
                    }
                // Defence branch. The stroke and skill buttons are hidden, the per-stroke flags
                // reset and the game's animations paused. leaderSkillGroup then runs with the
                // team's defence count, and its callback stores the result and ends the sequence
                // through TouchLeaderSkillEnd.
                case State.LeaderSkillDef:
                    {                        
                        btnForehand.Reset();
                        btnBackhand.Reset();

                        btnForehand.gameObject.SetActive(false);
                        btnBackhand.gameObject.SetActive(false);

                        NormalSkillReset(false);
                        ServeSkillReset(false);
                        LeaderSkillReset(false);                        
                        gameObject.SetActive(true);                        
                        
                        isJudged = false;
                        isActiveInput = false;
                        leaderSkilltouchSuccess = false;
                        isForhandAnimation = false;
                        InGameManager.instance.InGameObjectsAnimationPause(true, false, TEAM.DEFAULT);

                        TEAM team = Singleton<GameManager>.instance.GetMyTeamSide();
                        Dictionary<TEAM, Team> teams = InGameManager.instance.team;
                        leaderSkillGroup.Begin(_leaderSkillShieldType, teams[team].leaderSkillDefenceCount, (bool result) =>
                            {
                                leaderSkilltouchSuccess = result;
                                this.TouchLeaderSkillEnd();
                            }
                        );

                        break;
                    }                
            }
            HitZonesShow(state);
        }
        else
        {
            // Immediate off deactivates everything at once. Otherwise, if the object is active,
            // the buttons go now, the zones fade over 0.5 s and the Invoke deactivates the object;
            // a later Show(true) cancels that pending call. An inactive object skips both paths.
            if (isImmediateOff)
            {
                SetComponentState(false, false);
                InvokeDelayedDeactive();
            }
            else if(isActiveAndEnabled)
            {
                float duration = 0.5f;
                HitzoneSetAlpha(0.0f, duration, state);

                SetComponentState(false, true);
                Invoke("InvokeDelayedDeactive", duration);
            }
            // Always runs, so input stays blocked until the next Show(true) reaches SetActiveRun.
            ResetHitControl();
            isActiveInput = true;
        }
    }

    /// <summary>
    /// Cross-fades the hit-zone image, the current state's HitZones children and the guide ring.
    /// The children are skipped for LeaderSkillDef or when fewer than three entries exist, and the
    /// true argument makes the fade ignore the time scale.
    /// </summary>
    private void HitzoneSetAlpha(float alpha, float duration, State state)
    {
        Image img = hitZone.GetComponent<Image>();
        if(img != null)
        {
            img.CrossFadeAlpha(alpha, duration, true);
        }

        if (state != State.LeaderSkillDef && HitZones.Length >= 3)
        {
            Image[] images = HitZones[(int)state].GetComponentsInChildren<Image>();
            ArrayUtil.ForEach(images, x =>
            {
                x.CrossFadeAlpha(alpha, duration, true);
            });
        }

        imgHitzoneGuide.CrossFadeAlpha(alpha, duration, true);
    }

    /// <summary>
    /// Turns the stroke buttons on or off but only ever activates this object; deactivating it is
    /// left to InvokeDelayedDeactive.
    /// </summary>
    private void SetComponentState(bool isActive, bool iconActive)
    {
        if(isActive)
        {
            gameObject.SetActive(isActive);
        }
        btnForehand.gameObject.SetActive(isActive);
        btnBackhand.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// The judgement is compared by value, so JUDGEMENT must keep its numeric order. Rally has
    /// no bad overlay. A judgement at or below JUDGEMENT.BAD shows
    /// nothing.
    /// </summary>
    public void ShowJudge(JUDGEMENT judge)
    {
        // Each branch only turns an overlay on; SetActiveRun is what hides them again for the next
        // stroke.
        if(currentState == State.Basic)
        {
            if (JUDGEMENT.GREAT < judge)
            {
                imgGreatOver.gameObject.SetActive(true);
            }
            else if (JUDGEMENT.GOOD < judge)
            {
                imgGoodOver.gameObject.SetActive(true);
            }
            else if (JUDGEMENT.BAD < judge)
            {
                imgBadOver.gameObject.SetActive(true);
            }
        }
        else if(currentState == State.Rally)
        {
            if (JUDGEMENT.GREAT < judge)
            {
                Rally_imgGreatOver.gameObject.SetActive(true);
            }
            else if (JUDGEMENT.GOOD < judge)
            {
                Rally_imgGoodOver.gameObject.SetActive(true);
            }
        }
        else if(currentState == State.LeaderSkillAtk)
        {
            if (JUDGEMENT.GREAT < judge)
            {
                LeaderSkill_imgGreatOver.gameObject.SetActive(true);
            }
            else if (JUDGEMENT.GOOD < judge)
            {
                LeaderSkill_imgGoodOver.gameObject.SetActive(true);
            }
            else if (JUDGEMENT.BAD < judge)
            {
                LeaderSkill_imgBadOver.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Called by name through Invoke and CancelInvoke in Show, so renaming this method breaks those
    /// string calls.
    /// </summary>
    private void InvokeDelayedDeactive()
    {
        hitZone.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Converts a screen pixel point into an offset from the canvas centre in canvas units.
    /// Example: a canvas pixelRect centred at (960,540) with scale factor 2 maps point (1200,700)
    /// to (240,160)/2 = (120,80). Without a canvas the screen centre is used unscaled, and
    /// Screen.height/2 is integer division, so a height of 1081 gives 540.
    /// </summary>
    Vector2 ScreenToCenterCoordinate(Vector2 screenPos)
    {
        Vector2 ret;
        if (null != _mainCanvas)
        {
            ret = screenPos - _mainCanvas.pixelRect.center;
            ret /= _mainCanvas.scaleFactor;
        }
        else
        {
            Vector2 center = new Vector2(Screen.width / 2, Screen.height / 2);
            ret = screenPos - center;
        }

        return ret;
    }
}

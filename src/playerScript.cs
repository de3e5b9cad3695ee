/*
 * Runs the player's motorbike for an endless-highway mode and a story-level mode. Each unpaused
 * frame, Update reads touch or tilt input, runs the wheelie, horn, pose, lean and jump logic,
 * steers, checks the sidewalls and shoulders, sets speed and camera effects, and adds distance
 * score. Most point awards go through AddScoreEx, which keeps a combo counter per bonus type;
 * these counters are cleared by PlayerDeath or the Reset*Bonus methods. A crash, a flat tire or a
 * trigger hit runs PlayerDeath, and being busted runs GotBusted; both lead to FinalizeGame, which
 * submits scores, shows the end UI, counts up cash and writes lifetime stats to PlayerPrefs once
 * per run, guarded by didUpdateStats. Start and RestartGame both call SpawnPlayer before Restart,
 * because Restart reads the bikeSettings that SpawnPlayer loads through ApplyBikeSettings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class playerScript : MonoBehaviour
{
    public bool useMouseInput;
    /// <summary>
    /// When true, steering comes from a horizontal finger drag and the wheelie from a second
    /// finger. When false, steering comes from accelerometer tilt and any single touch holds the
    /// wheelie.
    /// </summary>
    public bool touchControls;
    public bool isAlive;
    public bool enableContinues;
    public bool enableCash;
    /// <summary>
    /// Turns the pitch bob on or off during a wheelie. When false, WheelieLogic skips the pitch
    /// flips and GetCurrentWheelieBalanceCycleTime leaves wheeliePitchTime unchanged.
    /// </summary>
    public bool enableWheelieBob;
    public GlobalState globalState;
    [HideInInspector]
    public GlobalScoreHandler globalScoreHandler;
    public GameObject leftShoulder;
    public GameObject rightShoulder;
    public BoxCollider sidewallCollisionLeft;
    public BoxCollider sidewallCollisionRight;
    public GameObject roadCollision;
    /// <summary>
    /// Cached in Awake from the left sidewall's bounds.min.x. CheckCollisions kills the player once
    /// position.x goes above it, so the left side of the road is positive x.
    /// </summary>
    public float sidewallCollisionLeftX;
    /// <summary>
    /// Cached in Awake from the right sidewall's bounds.max.x. Any x below it counts as a sidewall
    /// hit.
    /// </summary>
    public float sidewallCollisionRightX;
    public NailWarning nailWarningLeft;
    public NailWarning nailWarningRight;
    /// <summary>
    /// Seconds the bike may accumulate on a shoulder before NailWarningLogic starts the flat-tire
    /// death. The default is 3.
    /// </summary>
    public float nailDeathTime;
    public Vector3 jumpBonusPosition;
    public BikeState bikeState;
    public FloatingText3D floatingText;
    /// <summary>
    /// Start rebuilds this as a ring of 20 instances parented to the camera, and GetFloatingText
    /// hands them out in turn.
    /// </summary>
    public FloatingText3D[] floatingTextPool;
    /// <summary>
    /// Only ever increases. GetFloatingText takes it modulo the pool length, so the value itself
    /// has no upper bound that matters.
    /// </summary>
    public uint floatingTextIndex;
    public AchievementUI achievementUI;
    public GameObject continueUI;
    public Transform continueText;
    public GameObject endGameUI;
    public GameObject bustedText;
    public GameObject levelPassedUI;
    public GameObject endGameUINoCash;
    public GameObject endGameUIWithCash;
    public UIScrollingElement cashBonusUI;
    public UIScrollingElement cashTotalUI;
    public GameObject inGameScoreObj;
    public UIScrollingElement yourScoreUI;
    public TextMesh yourScoreText;
    public TextMesh scoreNumText;
    public TextMesh highScoreText;
    public TextMesh highScoreNumb;
    public Transform riderReference;
    public Transform bikeReference;
    public GameObject animatedRider;
    public BonusText scoreAddText;
    public BonusText kudosText;
    public BonusText bonusText;
    public CopLights copLights;
    private Camera mainCamera;
    /// <summary>
    /// Kept as a float so that small per-frame distance increments add up; AddScoreEx raises it
    /// back to zero if it goes negative.
    /// </summary>
    public float score;
    public float playTime;
    public float distanceTraveled;
    /// <summary>
    /// Advances at the same rate as distanceTraveled. Restart zeroes it and the rest of this class
    /// only writes it.
    /// </summary>
    public float scenarioDistanceTraveled;
    [HideInInspector]
    public float jumpStartDistance;
    /// <summary>
    /// Points gathered in the current jump: combo bonuses from AddScoreEx plus the landing distance
    /// score. It is read for the jump rating and bestJump, then zeroed on landing.
    /// </summary>
    private float curJumpScore;
    public int hiScore;
    public int continueCountdown;
    /// <summary>
    /// Cash figure shown on the end screen. CountCash animates it from its previous value up to
    /// that value plus the cash just earned.
    /// </summary>
    public int cashCountUp;
    public int cash;
    /// <summary>
    /// Label of the cash bonus being counted, shown next to cashBonusReasonValue. It is cleared
    /// when a count finishes.
    /// </summary>
    public string cashBonusReason;
    public int cashBonusReasonValue;
    /// <summary>
    /// Current forward speed. SetPlayerSpeed moves it toward targetSpeed each frame, and 28 is the
    /// reference speed used for steering, acceleration and the speed gage.
    /// </summary>
    public float playerSpeed;
    public float wheeliePitch;
    /// <summary>
    /// Earliest time a new wheelie may start. FinishWheelie sets it from the cooldown, or from the
    /// overheat recovery time if the wheelie ended by overheating.
    /// </summary>
    private float nextWheelieTime;
    public bool invincible;
    public bool giveBonuses;
    public bool distanceBasedScore;
    /// <summary>
    /// Net count of collision contacts after death: OnCollisionEnter adds one and OnCollisionExit
    /// subtracts one. FixedUpdate applies sliding force only while it is non-zero.
    /// </summary>
    public int applyFriction;
    public float turnSpeed;
    public float zmax;
    public float zmin;
    public bool fastGear;
    public bool wheelie;
    /// <summary>
    /// True while the wheelie input is held. WheelieLogic derives it each frame from the touch
    /// count or the remembered wheelie finger.
    /// </summary>
    public bool wheelieButtonDown;
    /// <summary>
    /// True while a Megan rider holds the suspension crunch. It also decides when a jump tricks;
    /// see PlayJumpAnimation.
    /// </summary>
    private bool suspensionCrunching;
    /// <summary>
    /// Time after which a held wheelie may crunch the suspension. StartWheelie sets it to 0.5 s
    /// after the start, and the shock icon fills over that span.
    /// </summary>
    private float suspensionDownTime;
    public float wheelieSpeed;
    public float wheelieAccel;
    public float decel;
    public float startOfGameAccel;
    public float speed;
    public float accel;
    public GameObject gameOverScore;
    public Type powerCube;
    public turnAndLean tal;
    public difficultyProgression diffProg;
    /// <summary>
    /// Set by DoNailDeath before the death runs, so NailWarningLogic stops counting and steering
    /// switches to its fast drift term.
    /// </summary>
    public bool nailDeath;
    /// <summary>
    /// Seconds spent on a shoulder. It rises while the bike is on either shoulder and falls at the
    /// same rate, down to zero, off them.
    /// </summary>
    public float nailDeathCounter;
    /// <summary>
    /// True for a 0.1 s window during a crash. In that window FixedUpdate adds an upward push and a
    /// spin to the bike's rigidbody.
    /// </summary>
    public bool crashForce;
    /// <summary>
    /// Set 0.6 s after a crash. From then on FixedUpdate pushes the wreck while it touches
    /// something.
    /// </summary>
    public bool bikeFriction;
    /// <summary>
    /// Whole seconds from gameStartTime to gameEndTime, both truncated to int. For example, 12.7 s
    /// and 95.3 s give 95 − 12 = 83.
    /// </summary>
    public int gameTime;
    public float wheelieDur;
    /// <summary>
    /// Sum of wheelie seconds this run. DoCashCountUp turns it into cash at 1 per second.
    /// </summary>
    public float totalWheelieDur;
    /// <summary>
    /// Longest wheelie of this run, in seconds. Restart zeroes it.
    /// </summary>
    public float longestWheelieDur;
    /// <summary>
    /// Longest wheelie across runs, loaded from PlayerPrefs in Restart and raised by FinalizeGame.
    /// </summary>
    public float longestWheelie;
    public int bestJump;
    public int laneSplits;
    public GameObject pauseButton;
    public Countdown countDownObject;
    /// <summary>
    /// Stored as an int (0 or 1) so it can be saved with PlayerPrefs.SetInt. It is set once a
    /// wheelie has lasted 0.5 s.
    /// </summary>
    public int playerHasWheelied;
    public AudioClip smallPointSound;
    public AudioClip bigPointSound;
    public AudioClip hazardConeSound;
    public AudioClip lanesplitSound;
    public AudioClip lanesplitComboSound;
    public AudioClip crashsnd;
    public AudioClip gameOverSound;
    public AudioClip levelPassedSound;
    public AudioClip poppedTire;
    public AudioClip hornHonkSound;
    public AudioClip countdownSound;
    public AudioClip levelUnlockedSound;
    public AudioClip coneScoreSound;
    public AudioClip bustedSound;
    public AudioSource pitchedAudioSource;
    public AudioSource audioSource;
    [HideInInspector]
    public bool inPose;
    public TextMesh calibrationText;
    public bool doCalibration;
    public GameObject instantDeathButton;
    [HideInInspector]
    public bool inJump;
    [HideInInspector]
    public int storyHighScore;
    public mouseDown guiInteraction;
    public LevelEndAward levelEndAward;
    /// <summary>
    /// Minimum gap, in seconds, between two cone or pose scoring sounds.
    /// </summary>
    public float coneSoundSupressionTime;
    public ConeHandler coneHandler;
    public GameObject kryptonLandEffect;
    public CharSelectScreen charSelectScreenPrefab;
    public GameObject helmetButton;
    /// <summary>
    /// Consecutive wheelie bonuses. FinishWheelie resets it, so it counts bonuses within one
    /// wheelie.
    /// </summary>
    private int curWheelieCombo;
    /// <summary>
    /// Bonuses within one jump. Each one is multiplied by it, and landing resets it.
    /// </summary>
    private int curJumpCombo;
    /// <summary>
    /// Count of alternate-side passes. Passing on the same side twice resets it through
    /// ResetSlalomBonus.
    /// </summary>
    private int curSlalomCombo;
    private int curConeCombo;
    private int curGiftCombo;
    public bool giveWheelieBonus;
    /// <summary>
    /// Points added per wheelie combo level. For example, 5 gives +5, +10, +15 and so on.
    /// </summary>
    private int wheelieBonusIncrement;
    /// <summary>
    /// Combo level at which the wheelie bonus stops growing.
    /// </summary>
    private int wheelieBonusMaxCombo;
    public bool doWheelieAchievements;
    private float lastSpeed;
    private int curGameLevel;
    private int curGameMode;
    /// <summary>
    /// Set by EndStoryLevel. While it is true, Update runs only SetPlayerSpeed, and only if
    /// setSpeed allows it.
    /// </summary>
    private bool endingLevel;
    private bool setSpeed;
    /// <summary>
    /// True from StartJump until the landing animation finishes. While it is true, JumpLogic runs
    /// the jump states and WheelieLogic skips its wheelie processing.
    /// </summary>
    private bool jumpUpdate;
    private GameObject bikeCollision;
    private Animation animatedBikeAnimation;
    private Transform animatedBikeShadowPlaneTransform;
    /// <summary>
    /// Second phase of a jump: the jump animation has ended and the landing animation is playing.
    /// </summary>
    private bool landing;
    private Animation riderAnimations;
    /// <summary>
    /// Tilt offset subtracted from accelerometer input. It is sampled by SetCalibration.
    /// </summary>
    private float calibration;
    private Matrix4x4 calibrationMatrix;
    private bool usesAnimatedBike;
    private GameObject animatedBikeModel;
    private bool hasTrickAnimations;
    private ShadowPlane shadowPlane;
    private GameObject ragdollRider;
    private GameObject ragdollInstance;
    private GameObject highResBike;
    private float targetSpeed;
    private Vector3 vel;
    private Vector3 oldpos;
    private int motost;
    private int controls;
    private float curz;
    private float wheelieStartTime;
    private float wheelieEndTime;
    private float nextWheelieBonus;
    /// <summary>
    /// Steering is skipped until the end of the first full alive Update, which clears this flag.
    /// </summary>
    private bool firstFrame;
    /// <summary>
    /// Smoothed steering input, which eases toward iphoneAccelTarget at 4.5 times the frame time.
    /// </summary>
    private Vector2 iphoneAccel;
    /// <summary>
    /// Steering target. In normal riding it equals the raw input each frame; in a jump, pose, nail
    /// death or unstable wheelie it builds up from the input over time.
    /// </summary>
    private Vector2 iphoneAccelTarget;
    /// <summary>
    /// Start position recorded in Awake. SpawnPlayer returns the bike here.
    /// </summary>
    private Vector3 initialPos;
    private Quaternion initialRot;
    private Vector2 iphoneCalibration;
    /// <summary>
    /// Time before which LaneSplitLogic will not award another split. It is set 2 s ahead after
    /// each split.
    /// </summary>
    private float nextLanesplitCheck;
    private float lastLanesplitTime;
    /// <summary>
    /// Number of chained lane splits. It restarts from 1 when more than 4 s pass between splits.
    /// </summary>
    private int lanesplitMultiplier;
    private float wheelieStart;
    private int gameStartTime;
    private int gameEndTime;
    /// <summary>
    /// Set by SkipCashCount. It makes CountCash jump to its final values.
    /// </summary>
    private bool skipCashCount;
    [HideInInspector]
    public Transform _transform;
    private Rigidbody _rigidbody;
    private Transform cameraTransform;
    /// <summary>
    /// x of the left shoulder marker. Positions above it count as riding on the left shoulder.
    /// </summary>
    private float leftShoulderPos;
    private float rightShoulderPos;
    private float crashForceMultiplierMin;
    private float crashForceMultiplierMax;
    /// <summary>
    /// Direction of the next wheelie bob: true while the target pitch is the raised one.
    /// </summary>
    private bool pitchDown;
    private float pitchPercent;
    /// <summary>
    /// Half period of the wheelie bob, derived from the loop sound length in
    /// GetCurrentWheelieBalanceCycleTime.
    /// </summary>
    private float wheeliePitchTime;
    private float wheeliePitchStartTime;
    /// <summary>
    /// Delay after a wheelie starts before the bob begins flipping.
    /// </summary>
    private float wheelieBlipTime;
    private bool wheelieIsUnstable;
    private bool useWheelieSpeedGage;
    private bool useBalanceCycle;
    /// <summary>
    /// Length of the wheelie loop sound, cached from bikeSettings.
    /// </summary>
    private float cachedWheeliePitchTime;
    private float crashTime;
    private bool hasHornCapability;
    private bool hasWheelieCapability;
    private float nextHornTime;
    /// <summary>
    /// Time until which the horn counts as active. IsHornActive compares against it.
    /// </summary>
    private float hornActiveTime;
    /// <summary>
    /// Touch count from the previous Update. HornLogic uses it to catch the frame a first finger
    /// lands.
    /// </summary>
    private int lastTouchCount;
    private bool lowSensitivity;
    /// <summary>
    /// Front edge of the bike collider along z: bounds.min.z, so forward is negative z.
    /// </summary>
    public float playerFrontPos;
    /// <summary>
    /// Rear edge of the bike collider along z: bounds.max.z.
    /// </summary>
    public float playerRearPos;
    /// <summary>
    /// Once-per-run flags for the score-threshold checks in CheckAchievements. Restart clears them.
    /// </summary>
    private bool achv_test;
    private bool achv_p10000;
    private bool achv_p15000;
    private bool achv_p20000;
    private bool achv_p30000;
    private bool achv_flattire;
    private int shoulderPassCount;
    /// <summary>
    /// Side of the last slalom pass. A repeat of the same side breaks the slalom combo.
    /// </summary>
    private CarPassSide lastCarPassSide;
    [HideInInspector]
    public bool brokeSlalom;
    [HideInInspector]
    public int carsPassed;
    private int totalCarsPassed;
    /// <summary>
    /// Count of consecutive runs that reached 10000. It is loaded in Restart and set to zero by
    /// CommitLocalStatsToPlayerPrefs when a run ends below 10000.
    /// </summary>
    private int chain10k;
    private int chain15k;
    private int chain20k;
    private float longestPlaytime;
    private float totalPlaytime;
    private float lastPlaytime;
    private float averagePlaytime;
    private int totalGamesPlayed;
    private int totalScore;
    private int averageScore;
    private bool didUpdateStats;
    /// <summary>
    /// Row of the local top-10 table filled by the last CommitLocalScore call, or -1 if none.
    /// NameChanged uses it to rename that row.
    /// </summary>
    private int lastLocalIndex;
    /// <summary>
    /// Steering gain while posing, set from outside through SetPoseSensitivity.
    /// </summary>
    private float poseSensitivity;
    private float pitch;
    private int jumpComboScore;
    private bool canJump;
    private string curJumpAnim;
    private string curLandAnim;
    /// <summary>
    /// Base steering sensitivity: 40, or 25 when the low-sensitivity preference is on.
    /// </summary>
    private float sensitivity;
    private float wheelieSensitivity;
    private bool doWheelieEaseInOut;
    /// <summary>
    /// Wheelie steering sensitivity in effect. It ramps from wheelieSensitivity to
    /// wheelieMaxSensitivity when wheelieChangeOverTime is set.
    /// </summary>
    private float curWheelieSensitivity;
    private float wheelieMaxSensitivity;
    /// <summary>
    /// Gain applied to steering input while in an unstable wheelie. A larger value makes the bike
    /// drift faster.
    /// </summary>
    private float wheelieStability;
    private float wheelieMaxStability;
    private bool wheelieChangeOverTime;
    private float wheelieChangeDuration;
    /// <summary>
    /// Blend from 0 to 1 between normal and wheelie sensitivity. It rises at 0.5 per second while
    /// wheeling, so it takes 2 s, and falls at 1 per second after.
    /// </summary>
    private float wheelieEaseInOut;
    private float maxAccelTarget;
    public bool busted;
    /// <summary>
    /// Time the pull-over slide began. PlayerSteeringLogic slides x over 2 s from this moment.
    /// </summary>
    private float pullOverStartTime;
    private float pullOverStartPos;
    public WarningIcon warningIcon;
    public GameObject gageObject;
    public Gage gage;
    public ShockIcon shockIcon;
    private float jumpSensitivity;
    private int curMaxLevel;
    private BikeSettings bikeSettings;
    /// <summary>
    /// Best award (0 to 3) stored for this bike and story level. CalculateBonusAmount only ever
    /// raises the stored value.
    /// </summary>
    private int curAwardAmount;
    private float curAwardQualifyAmount1;
    private float curAwardQualifyAmount2;
    /// <summary>
    /// True only when Restart found valid story-mode references and loaded the award thresholds.
    /// Otherwise CalculateBonusAmount logs an error and does nothing.
    /// </summary>
    private bool calculateBonusAmount;
    /// <summary>
    /// Speed at which the bike keeps rolling forward along −z after the finish line, until z
    /// reaches −30.
    /// </summary>
    private float passedFinishlineSpeed;
    private bool passedFinishline;
    /// <summary>
    /// Time before which the cone or pose scoring sound is not replayed.
    /// </summary>
    private float coneSoundSupression;
    private BonusType curBonusType;
    /// <summary>
    /// True once speed has settled at the target. It is cleared when cruising speed changes outside
    /// a wheelie.
    /// </summary>
    private bool setTimeStamp;
    private StoryLevelSettings curStoryLevel;
    /// <summary>
    /// Set when a wheelie ends and cleared once speed settles back at the target.
    /// </summary>
    private bool finishingWheelie;
    private ParticleEmitter normalExhaustEffect;
    private ParticleEmitter wheelieExhaustEffect;
    private ParticleEmitter overheatEffect;
    /// <summary>
    /// Continuous shake ranges applied every frame until StopConstantShake zeroes them.
    /// </summary>
    private CameraShakeParams constantShake;
    /// <summary>
    /// State of the current timed shake. Its offsets fade linearly to zero by endTime.
    /// </summary>
    private CameraShakeState shake;
    /// <summary>
    /// State of the current zoom tween, which CameraLogic eases with SmoothStep.
    /// </summary>
    private CameraZoomState zoom;
    private bool allowZoomFX;
    private float camFov;
    private bool cameraShakeOnWheelie;
    private CameraShakeParams cameraShakeOnWheelieParams;
    private bool constantShakeOnWheelie;
    private CameraShakeParams constantShakeOnWheelieParams;
    private bool cameraZoomOnWheelie;
    private float cameraZoomOnWheelieValue;
    private float cameraZoomOnWheelieDuration;
    /// <summary>
    /// Frame time capped at 0.05 s, refreshed each Update. Being static, it is the last value
    /// computed by any instance.
    /// </summary>
    public static float smoothDeltaTime;
    [HideInInspector]
    public bool hasBrakes;
    private bool canOverheat;
    private float overheatSpeed;
    private float overheatCooldownSpeed;
    /// <summary>
    /// Heat level from 0 to 1. It rises at overheatSpeed per second while wheeling; at 1 the
    /// wheelie is forced to end.
    /// </summary>
    private float overheatPercent;
    private float overheatRecoveryDuration;
    /// <summary>
    /// Time after a normal wheelie ends before the heat starts cooling at overheatCooldownSpeed.
    /// </summary>
    private float overheatStartCooldownTime;
    private float overheatCooldownWaitDuration;
    /// <summary>
    /// Set when heat reaches 1. Recovery then drains the full gage over overheatRecoveryDuration.
    /// </summary>
    private bool overheated;
    private GameObject brakeLight;
    private bool usesBurst;
    private float burstDuration;
    /// <summary>
    /// Whether releasing the input may end a burst wheelie early. Even then it needs at least 0.25
    /// s of wheelie.
    /// </summary>
    private bool burstCanEndEarly;
    private float wheelieCooldownDuration;
    /// <summary>
    /// Time at which a burst wheelie ends by itself, burstDuration after the start.
    /// </summary>
    private float burstEndTime;
    /// <summary>
    /// Gage level when the burst ended. The cooldown drains the gage from this value.
    /// </summary>
    private float burstCompletionPercent;
    private bool hasThrottleAnimation;
    /// <summary>
    /// True while the busted bike slides to the roadside. PlayerSteeringLogic clears it on arrival.
    /// </summary>
    private bool pullOver;
    private AnimationState leanLeft;
    private AnimationState leanRight;
    /// <summary>
    /// Driving animation state of a Krypton rider. Its playback speed follows playerSpeed.
    /// </summary>
    private AnimationState kryptonRun;
    private bool hasLeanAnimations;
    private float leanAnimMaxAngle;
    private JumpingCharacterType jumpingCharacterType;
    private bool syncAnimationToPlayerSpeed;
    private bool checkForKryptonLand;
    /// <summary>
    /// Distance at the end of the last wheelie. StartJump passes the distance since then to
    /// PlayJumpAnimation to pick a trick.
    /// </summary>
    private float wheelieEndDist;
    private float curZoomValue;
    /// <summary>
    /// SmoothDamp velocity for cameraFollowX. It is carried between frames and reset in Restart.
    /// </summary>
    private float cameraFollowVel;
    private float cameraFollowX;
    /// <summary>
    /// How strongly the camera shifts opposite to the player's x. It is 0 when off, 0.1 on a
    /// shoulder or during a crunch, and 0.3 in a jump or when busted.
    /// </summary>
    private float cameraFollowStrength;
    /// <summary>
    /// Set by an Epic or Great jump. It makes the busted scene play the pulled-over voice line.
    /// </summary>
    private bool gotGoodJump;
    private int iscore;
    private AchievementDesc newHighScore;
    /// <summary>
    /// Guards the new-high-score banner so it shows at most once per run.
    /// </summary>
    private bool setNewHighScore;
    private int charHighScore;
    /// <summary>
    /// True when the stored high score for this character is 0. It suppresses the banner, and the
    /// run's score is saved as the character high score.
    /// </summary>
    private bool firstTimePlayingCurChar;
    private int evadedCopsTotal;
    private int bustedTotal;
    private float fastestEvadeTime;
    private int totalGiftsThisCycle;
    private int totalGifts;
    /// <summary>
    /// Scale on distance score: 0.75 for bikes with brakes, 1 otherwise.
    /// </summary>
    private float distancePointMultiplier;
    /// <summary>
    /// True while a steering finger is down. wasTouchingPos holds where it landed, so input is
    /// measured as drag from that point.
    /// </summary>
    private bool wasTouching;
    private float wasTouchingPos;
    private int wasTouchingId;
    /// <summary>
    /// Time the steering finger lifted. The random drift that follows grows with time since then.
    /// </summary>
    private float touchReleaseTime;
    /// <summary>
    /// Last steering value returned in touch mode. After release, new values drift from it.
    /// </summary>
    private float oldAccel;
    /// <summary>
    /// fingerId of the touch holding the wheelie, or -1. The steering code ignores that finger.
    /// </summary>
    private int wheelieFingerId;
    private int meganJumpTotal;
    private int meganSemisJumped;
    /// <summary>
    /// Set in Restart from PlayerPrefs when the 5k achievement has been flagged possible but not
    /// yet received.
    /// </summary>
    private bool possibleToMeet5kScoreAchievement;
    private bool possibleToMeet10kScoreAchievement;
    private bool set5kPref;
    private bool set10kPref;
    private bool inBackflip;
    private bool riderIsJohnny;
    [HideInInspector]
    public int burgerAmount;
    [HideInInspector]
    public int roseAmount;
    public TextMesh helmText;
    private int helmetAmount;
    private GameObject curHelmet;
    private HeadFinder headFinder;
    private HeadFinder ragdollHeadFinder;
    private bool helmetEquipped;
    [HideInInspector]
    public ContinueState continueState;
    /// <summary>
    /// Counter that each BounceZoom call increases. A pending return-zoom checks it to know whether
    /// a newer call took over.
    /// </summary>
    private int bounceZoomIdx;

    // Methods
    public playerScript()
    {
        // Default tuning. ApplyBikeSettings overwrites most of the wheelie, acceleration and
        // sensitivity values when the player spawns.
        this.isAlive = true;
        this.enableContinues = true;
        this.enableCash = true;
        this.enableWheelieBob = true;
        this.nailDeathTime = 3f;
        this.continueCountdown = 10;
        this.wheeliePitch = 40f;
        this.giveBonuses = true;
        this.turnSpeed = 1f;
        this.zmax = 2f;
        this.fastGear = true;
        this.wheelieSpeed = 50f;
        this.wheelieAccel = 40f;
        this.decel = 7f;
        this.startOfGameAccel = 3.5f;
        this.speed = 35f;
        this.accel = 7f;
        this.powerCube = typeof(GameObject);
        this.doCalibration = true;
        this.coneSoundSupressionTime = 0.1f;
        this.giveWheelieBonus = true;
        this.wheelieBonusIncrement = 5;
        this.wheelieBonusMaxCombo = 10;
        this.doWheelieAchievements = true;
        this.setSpeed = true;
        this.vel = Vector3.zero;
        this.oldpos = Vector3.zero;
        this.motost = 1;
        this.controls = 1;
        this.curz = this.zmin;
        this.firstFrame = true;
        this.iphoneAccel = Vector2.zero;
        this.iphoneAccelTarget = Vector2.zero;
        this.wheelieIsUnstable = true;
        this.hasWheelieCapability = true;
        // -1 means no local top-10 row was written this run.
        this.lastLocalIndex = -1;
        this.curJumpAnim = "Jumping";
        this.curLandAnim = "Landing";
        this.wheelieMaxSensitivity = 10f;
        this.wheelieStability = 5f;
        this.wheelieMaxStability = 5f;
        this.curBonusType = BonusType.None;
        this.cameraZoomOnWheelieValue = 1;
        this.cameraZoomOnWheelieDuration = 0.5f;
        this.wheelieCooldownDuration = 0.5f;
        this.leanAnimMaxAngle = 15f;
        this.distancePointMultiplier = 1f;
        // -1 means no finger holds the wheelie.
        this.wheelieFingerId = -1;
        this.continueState = ContinueState.Countdown;
    }

    /// <summary>
    /// Zooms to val, then back to 0 after duration. If another BounceZoom starts during the wait,
    /// the return is left to that later call. For example, a landing bounce started during a
    /// backflip zoom is not undone by the backflip's return.
    /// </summary>
    public virtual IEnumerator BounceZoom(float val, float duration)
    {
        this.bounceZoomIdx = this.bounceZoomIdx + 1;
        int prevBounceZoomIdx = this.bounceZoomIdx;
        this.CameraZoom(val, duration);
        yield return new WaitForSeconds(duration);
        // The counter moved on, so a newer bounce owns the zoom now.
        if (this.bounceZoomIdx != prevBounceZoomIdx)
        {
            yield break;
        }
        this.CameraZoom(0f, duration);
    }

    /// <summary>
    /// Zooms to val, then settles at endVal after duration. It has no counter check, so it always
    /// applies its second step.
    /// </summary>
    public virtual IEnumerator BounceZoomEx(float val, float endVal, float duration)
    {
        this.CameraZoom(val, duration);
        yield return new WaitForSeconds(duration);
        this.CameraZoom(endVal, duration);
    }

    /// <summary>
    /// Physics forces apply only after death; while alive the bike is kinematic and this returns at
    /// once.
    /// </summary>
    public virtual void FixedUpdate()
    {
        if (this.isAlive)
        {
            return;
        }
        if (this.crashForce)
        {
            this._rigidbody.AddForceAtPosition(new Vector3(0f, 5f, 0f), this._transform.position);
            this._rigidbody.AddTorque(0f, (float)UnityEngine.Random.Range(-100, -200), (float)UnityEngine.Random.Range(100, 200));
        }
        // Sliding push on the wreck: upward by a random amount up to playerSpeed and forward by
        // playerSpeed, plus a spin. It applies only while the wreck is in contact with something
        // and bikeFriction is on. SetPlayerSpeed is not called after death, so playerSpeed keeps
        // its crash-time value.
        if (this.applyFriction != 0 && !(this.playerSpeed <= 0f) && this.bikeFriction)
        {
            this._rigidbody.AddForce(new Vector3(0f, UnityEngine.Random.Range(0f, this.playerSpeed * 1f), this.playerSpeed * 1f));
            this._rigidbody.AddTorque(0f, (float)UnityEngine.Random.Range(-100, -200), (float)UnityEngine.Random.Range(100, 200));
        }
    }

    /// <summary>
    /// The checks use equality with 10, so each count triggers only on the call right after it
    /// reaches 10. Restart zeroes both counts.
    /// </summary>
    public virtual void CheckRoseAchievement()
    {
        if (this.roseAmount == 10)
        {
            this.achievementUI.ShowAchievement("Collect10Roses");
        }
    }

    public virtual void CheckBurgerAchievement()
    {
        if (this.burgerAmount == 10)
        {
            this.achievementUI.ShowAchievement("Collect10Burgers");
        }
    }

    /// <summary>
    /// Counts a split, chains it with the previous one if it came within 4 s, and scores 25 ×
    /// chain. For example, three chained splits give 25, 50 and 75; the third also shows the
    /// LaneSplit1 achievement.
    /// </summary>
    public virtual void GiveLaneSplitBonus()
    {
        this.laneSplits = this.laneSplits + 1;
        if (Time.time - this.lastLanesplitTime > 4f)
        {
            this.lanesplitMultiplier = 0;
        }
        this.lastLanesplitTime = Time.time;
        this.lanesplitMultiplier = this.lanesplitMultiplier + 1;
        if (this.lanesplitMultiplier == 1)
        {
            this.bonusText.StartBonus("Lane Split!", this.lanesplitSound, false, 0f);
        }
        else
        {
            if (this.lanesplitMultiplier == 3)
            {
                this.achievementUI.ShowAchievement("LaneSplit1");
            }
            // Chained splits show "Split NX" with the combo sound; the first one shows a plain
            // label.
            this.bonusText.StartBonus("Split " + UnityBuiltins.parseInt(this.lanesplitMultiplier) + "X", this.lanesplitComboSound, false, 0f);
        }
        int bonus = 25 * this.lanesplitMultiplier;
        this.score += bonus;
        this.scoreAddText.StartBonus("+" + bonus, null, false, 0f);
    }

    /// <summary>
    /// Awards a lane split when the bike sits between two adjacent lanes that the global state
    /// marks as occupied. After an award it waits 2 s before checking again.
    /// </summary>
    public virtual void LaneSplitLogic()
    {
        if (!this.giveBonuses)
        {
            return;
        }
        if (this.inJump)
        {
            return;
        }
        if (Time.time < this.nextLanesplitCheck)
        {
            return;
        }
        float x = this._transform.position.x;
        // Lane positions decrease with index, so lanes 0 and 1 bound the higher band of x.
        if (x < this.globalState.trafficDir.lanePositions[0] && x > this.globalState.trafficDir.lanePositions[1])
        {
            if (this.globalState.playerLanesOccupied[0] != 0 && this.globalState.playerLanesOccupied[1] != 0)
            {
                this.GiveLaneSplitBonus();
                this.nextLanesplitCheck = Time.time + 2f;
            }
            // Returns even when no split is given, so the second band is not tested in the same
            // frame.
            return;
        }
        if (x < this.globalState.trafficDir.lanePositions[1] && x > this.globalState.trafficDir.lanePositions[2])
        {
            if (this.globalState.playerLanesOccupied[1] != 0 && this.globalState.playerLanesOccupied[2] != 0)
            {
                this.GiveLaneSplitBonus();
                this.nextLanesplitCheck = Time.time + 2f;
            }
        }
    }

    /// <summary>
    /// Shows text on the kudos line after delay seconds, at normal scale.
    /// </summary>
    public virtual void Kudos(float delay, string text)
    {
        this.StartCoroutine_Auto(this.KudosEx(delay, text, 1f));
    }

    public virtual IEnumerator KudosEx(float delay, string text, float scale)
    {
        yield return new WaitForSeconds(delay);
        this.kudosText.AdjustTextScale(scale);
        this.kudosText.StartBonus(text, null, false, 0f);
    }

    /// <summary>
    /// Seconds into the current wheelie, or 0 when not wheeling or dead.
    /// </summary>
    public virtual float CurrentWheelieTime()
    {
        return (!(this.isAlive && this.wheelie)) ? 0f : Time.time - this.wheelieStartTime;
    }

    /// <summary>
    /// Half period of the wheelie bob, from the loop sound length at the pitched source's playback
    /// rate. For example, a 2.24 s loop at pitch 1 gives (2.24 − 0.24) / 2 = 1 s between pitch
    /// flips.
    /// </summary>
    public virtual void GetCurrentWheelieBalanceCycleTime()
    {
        if (!this.enableWheelieBob)
        {
            return;
        }
        float cycleTime = this.cachedWheeliePitchTime / this.pitchedAudioSource.pitch;
        this.wheeliePitchTime = (float)((double)(cycleTime - 0.24f) / 2.0);
    }

    public virtual void SetPoseSensitivity(float sens)
    {
        this.poseSensitivity = sens;
    }

    /// <summary>
    /// Meant to be called each frame while scoring a cone. It adds playerSpeed points per second,
    /// with the sound played at most once per coneSoundSupressionTime.
    /// </summary>
    public virtual void CheckConeScore()
    {
        this.score += this.playerSpeed * Time.deltaTime;
        if (!(Time.time <= this.coneSoundSupression))
        {
            this.audioSource.PlayOneShot(this.coneScoreSound);
            this.coneSoundSupression = Time.time + this.coneSoundSupressionTime;
        }
    }

    /// <summary>
    /// While posing, adds playerSpeed points per second during a wheelie and half that otherwise,
    /// with the same sound throttle as cone scoring.
    /// </summary>
    public virtual void CheckPoseScore()
    {
        if (this.inPose)
        {
            if (this.wheelie)
            {
                this.score += this.playerSpeed * Time.deltaTime;
            }
            else
            {
                this.score += this.playerSpeed * Time.deltaTime * 0.5f;
            }
            if (!(Time.time <= this.coneSoundSupression))
            {
                this.audioSource.PlayOneShot(this.coneScoreSound);
                this.coneSoundSupression = Time.time + this.coneSoundSupressionTime;
            }
        }
    }

    public virtual void StartPoseWheelie()
    {
        this.inPose = true;
    }

    public virtual void StartPoseNoWheelie()
    {
        this.inPose = true;
    }

    public virtual void EndPose()
    {
        this.inPose = false;
    }

    public virtual void ApplyHelmet()
    {
    }

    /// <summary>
    /// Called every frame for riders with trick animations. Two or more touches, or the Trick
    /// button, hold the pose, overriding what StartPose and EndPose set.
    /// </summary>
    public virtual void PoseLogic()
    {
        if (Input.touchCount >= 2 || Input.GetButton("Trick"))
        {
            this.inPose = true;
        }
        else
        {
            this.inPose = false;
        }
    }

    /// <summary>
    /// Drives the additive lean animations from the bike's roll. localEulerAngles.z runs from 0 to
    /// 360, so values above 180 are negative rolls. For example, 350° becomes −10; with a max of
    /// 15, LeanLeft goes to 10 / 15 ≈ 0.67 and LeanRight to 0.
    /// </summary>
    public virtual void LeanLogic()
    {
        float leanAngle = this._transform.localEulerAngles.z;
        if (!(leanAngle <= 180f))
        {
            // Clamp at −leanAnimMaxAngle so the normalized time stays at or below 1.
            leanAngle = MathS.Max(leanAngle - 360f, -this.leanAnimMaxAngle);
            this.leanRight.normalizedTime = 0f;
            this.leanLeft.normalizedTime = -leanAngle / this.leanAnimMaxAngle;
        }
        else
        {
            leanAngle = MathS.Min(leanAngle, this.leanAnimMaxAngle);
            this.leanRight.normalizedTime = leanAngle / this.leanAnimMaxAngle;
            this.leanLeft.normalizedTime = 0f;
        }
    }

    /// <summary>
    /// Each argument switches one emitter: On, Off, or Ignore to leave it as is. An emitter the
    /// bike does not have is skipped.
    /// </summary>
    public virtual void SetBikeFX(BikeFXState normalExhaustState, BikeFXState wheelieExhaustState, BikeFXState overheatEffectState)
    {
        if (normalExhaustState != BikeFXState.Ignore && (bool) this.normalExhaustEffect)
        {
            // A bike with no separate wheelie emitter keeps its normal exhaust running when the
            // wheelie exhaust is requested On.
            if (!(bool) this.wheelieExhaustEffect && wheelieExhaustState == BikeFXState.On)
            {
                this.normalExhaustEffect.emit = true;
            }
            else
            {
                this.normalExhaustEffect.emit = normalExhaustState == BikeFXState.On;
            }
        }
        if (wheelieExhaustState != BikeFXState.Ignore && (bool) this.wheelieExhaustEffect)
        {
            this.wheelieExhaustEffect.emit = wheelieExhaustState == BikeFXState.On;
        }
        if (overheatEffectState != BikeFXState.Ignore && (bool) this.overheatEffect)
        {
            this.overheatEffect.emit = overheatEffectState == BikeFXState.On;
        }
    }

    /// <summary>
    /// Alerts the shock icon only while it is shown, which ApplyBikeSettings does for Megan riders
    /// only.
    /// </summary>
    public virtual void JumpComingUp()
    {
        if (this.shockIcon.gameObject.active)
        {
            this.shockIcon.Alert();
        }
    }

    /// <summary>
    /// Starts a wheelie unless one is already running. A single touch in the top eighth of the
    /// camera's pixel rect is ignored.
    /// </summary>
    public virtual void StartWheelie()
    {
        if (this.wheelie)
        {
            return;
        }
        bool inPlayArea = true;
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            inPlayArea = touch.position.y < this.mainCamera.pixelRect.yMax - this.mainCamera.pixelHeight / 8;
        }
        if (!inPlayArea)
        {
            return;
        }
        // Set first, so a repeat call in the same frame returns at the top.
        this.wheelie = true;
        if (this.jumpingCharacterType == JumpingCharacterType.Megan)
        {
            // Megan riders start each wheelie with the suspension up and the shock icon empty; it
            // refills over the next 0.5 s.
            this.SuspensionCrunch(false);
            this.shockIcon.SetPercent(0f, false);
        }
        if (this.hasThrottleAnimation)
        {
            this.riderAnimations.CrossFade("ThrottleIntro", 0.2f);
        }
        if (this.hasBrakes && this.brakeLight != null)
        {
            this.brakeLight.SetActiveRecursively(true);
        }
        this.pitchDown = true;
        this.bikeState.OnWheelie();
        this.tal.OnWheelie();
        this.wheeliePitchStartTime = Time.time;
        this.wheelieStartTime = Time.time;
        // After 0.5 s the wheelie counts for playerHasWheelied, and a Megan rider may crunch the
        // suspension.
        this.nextWheelieBonus = Time.time + 0.5f;
        this.suspensionDownTime = Time.time + 0.5f;
        this.overheated = false;
        if (this.usesBurst)
        {
            this.burstEndTime = Time.time + this.burstDuration;
        }
        // The bob starts on the raised side, 30% above wheeliePitch. With 40 that is a target of
        // 52; WheelieLogic then alternates between 52 and 28.
        this.tal.SetTargetPitch(this.wheeliePitch + this.wheeliePitch * 0.3f);
        this.SetBikeFX(BikeFXState.Off, BikeFXState.On, BikeFXState.Ignore);
        if (this.cameraShakeOnWheelie)
        {
            this.CameraShake(this.cameraShakeOnWheelieParams);
        }
        // A constant shake that ramps with time is scaled every frame in PlayerSteeringLogic
        // instead of being set here.
        if (this.constantShakeOnWheelie && !this.wheelieChangeOverTime)
        {
            this.SetConstantShake(this.constantShakeOnWheelieParams.positionRange, this.constantShakeOnWheelieParams.angleRange);
        }
        if (!this.cameraZoomOnWheelie)
        {
            return;
        }
        this.CameraZoom(this.cameraZoomOnWheelieValue, this.cameraZoomOnWheelieDuration);
    }

    /// <summary>
    /// Per-frame wheelie input and state. It does nothing before the countdown ends or while
    /// busted. Input tracking always runs, even mid-jump. It then advances the burst, bob, overheat
    /// and shock-icon timers, starts or finishes the wheelie, and handles a Krypton landing.
    /// </summary>
    public virtual void WheelieLogic()
    {
        if (!this.countDownObject.finishedCountdown)
        {
            return;
        }
        if (this.busted)
        {
            return;
        }
        if (this.touchControls)
        {
            // A wheelie finger is remembered and one touch is left: stay down only if that touch
            // is the wheelie finger, meaning the steering finger lifted.
            if (this.wheelieButtonDown && Input.touchCount == 1)
            {
                this.wheelieButtonDown = Input.touches[0].fingerId == this.wheelieFingerId;
            }
            else if (!this.wheelieButtonDown && Input.touchCount == 2)
            {
                this.wheelieButtonDown = true;
                this.wheelieFingerId = Input.touches[1].fingerId;
            }
            else if (Input.touchCount < 2)
            {
                this.wheelieButtonDown = false;
            }
        }
        else
        {
            // Tilt mode: any single touch holds the wheelie. Two or more touches count only for
            // riders without trick animations, since for the others that means a pose.
            this.wheelieButtonDown = Input.touchCount == 1 || (Input.touchCount > 1 && !this.hasTrickAnimations);
        }
        // During a jump animation the input is tracked but the wheelie is not advanced.
        if (this.jumpUpdate)
        {
            return;
        }
        if (this.wheelie)
        {
            if (Time.time >= this.nextWheelieBonus)
            {
                this.playerHasWheelied = 1;
            }
            if (this.usesBurst)
            {
                // A burst fills the gage linearly over burstDuration and ends by itself when time
                // runs out.
                if (Time.time < this.burstEndTime)
                {
                    this.gage.SetPercent((Time.time - this.wheelieStartTime) / this.burstDuration, false);
                }
                else
                {
                    this.FinishWheelie();
                    return;
                }
            }
            if (this.enableWheelieBob)
            {
                // The bob flips only after the blip delay and only if the bike uses the balance
                // cycle. Each flip waits wheeliePitchTime since the previous one.
                if (this.pitchDown && Time.time - this.wheelieStartTime > this.wheelieBlipTime && this.useBalanceCycle && Time.time - this.wheeliePitchStartTime > this.wheeliePitchTime)
                {
                    this.tal.SetTargetPitch(this.wheeliePitch - this.wheeliePitch * 0.3f);
                    this.pitchDown = false;
                    this.pitchPercent = 0f;
                    this.wheeliePitchStartTime = Time.time;
                }
                else if (!this.pitchDown && Time.time - this.wheelieStartTime > this.wheelieBlipTime && this.useBalanceCycle && Time.time - this.wheeliePitchStartTime > this.wheeliePitchTime)
                {
                    this.tal.SetTargetPitch(this.wheeliePitch + this.wheeliePitch * 0.3f);
                    this.pitchDown = true;
                    this.wheeliePitchStartTime = Time.time;
                }
            }
            if (this.canOverheat)
            {
                // Heat rises at overheatSpeed per second. For example, 0.25 overheats after 4 s of
                // wheelie, which forces the wheelie to end and starts the longer recovery.
                this.overheatPercent += Time.deltaTime * this.overheatSpeed;
                if (this.overheatPercent >= 1f)
                {
                    this.overheatPercent = 1f;
                    this.overheated = true;
                    this.SetBikeFX(BikeFXState.Ignore, BikeFXState.Ignore, BikeFXState.On);
                    this.gage.FlashGage(this.overheatRecoveryDuration);
                    this.SuspensionCrunch(false);
                    this.FinishWheelie();
                    return;
                }
                this.gage.SetPercent(this.overheatPercent, false);
            }
            if (this.jumpingCharacterType == JumpingCharacterType.Megan)
            {
                if (Time.time >= this.suspensionDownTime)
                {
                    this.shockIcon.SetPercent(1f, false);
                }
                else
                {
                    // The shock icon fills linearly across the 0.5 s from wheelie start to
                    // suspensionDownTime.
                    this.shockIcon.SetPercent((Time.time - this.wheelieStartTime) / (this.suspensionDownTime - this.wheelieStartTime), false);
                }
            }
            if (this.hasThrottleAnimation && !this.riderAnimations.IsPlaying("ThrottleIntro") && !this.riderAnimations.IsPlaying("Throttle"))
            {
                this.riderAnimations.Play("Throttle");
            }
            this.wheelieEaseInOut += Time.deltaTime * 0.5f;
            if (this.wheelieEaseInOut > 1f)
            {
                this.wheelieEaseInOut = 1f;
            }
        }
        else
        {
            if (this.usesBurst && this.gage.percent > 0f)
            {
                // After a burst, the gage drains from the level it reached to 0 over
                // wheelieCooldownDuration. For example, from 0.6 with a 0.5 s cooldown it shows
                // 0.3 after 0.25 s.
                this.gage.SetPercent((1f - (Time.time - this.wheelieEndTime) / this.wheelieCooldownDuration) * this.burstCompletionPercent, false);
            }
            else if (this.canOverheat)
            {
                // After an overheat, the full gage drains over overheatRecoveryDuration and the
                // overheat effect stops at 0. After a normal finish, cooling waits until
                // overheatStartCooldownTime.
                if (this.overheated && this.overheatPercent > 0f)
                {
                    this.overheatPercent -= Time.deltaTime / this.overheatRecoveryDuration;
                    if (this.overheatPercent <= 0f)
                    {
                        this.overheatPercent = 0f;
                        this.SetBikeFX(BikeFXState.Ignore, BikeFXState.Ignore, BikeFXState.Off);
                    }
                    this.gage.SetPercent(this.overheatPercent, false);
                }
                else if (Time.time >= this.overheatStartCooldownTime)
                {
                    this.overheatPercent -= Time.deltaTime * this.overheatCooldownSpeed;
                    if (this.overheatPercent < 0f)
                    {
                        this.overheatPercent = 0f;
                    }
                    this.gage.SetPercent(this.overheatPercent, false);
                }
            }
            if (this.jumpingCharacterType == JumpingCharacterType.Megan)
            {
                // The shock icon empties at 2 per second when not wheeling.
                this.shockIcon.SetPercent(this.shockIcon.percent - Time.deltaTime * 2f, false);
            }
            this.wheelieEaseInOut -= Time.deltaTime * 1f;
            if (this.wheelieEaseInOut < 0f)
            {
                this.wheelieEaseInOut = 0f;
            }
        }
        // A new wheelie needs the input held, the bike on the ground and the cooldown over.
        if (this.wheelieButtonDown && !this.wheelie && !this.inJump && Time.time >= this.nextWheelieTime)
        {
            this.StartWheelie();
        }
        else if (!this.wheelieButtonDown && this.wheelie)
        {
            if (this.usesBurst)
            {
                // A burst ignores a release unless it may end early and has run at least 0.25 s;
                // otherwise it continues until burstEndTime.
                if (!this.burstCanEndEarly || Time.time - this.wheelieStartTime < 0.25f)
                {
                    return;
                }
            }
            if (this.hasTrickAnimations)
            {
                // For trick riders, lifting one finger while another stays down keeps the wheelie
                // (it becomes a pose), except within its first 0.1 s.
                if (Input.touchCount < 2 || Time.time - this.wheelieStartTime < 0.1f)
                {
                    this.FinishWheelie();
                }
            }
            else
            {
                this.FinishWheelie();
            }
        }
        // A Krypton jump, started by FinishWheelie, ends when its Jumping animation stops. The
        // rider returns to Driving, a landing effect spawns at ground level, and the landing is
        // scored only if a jump bonus was earned mid-air.
        if (this.inJump && this.jumpingCharacterType == JumpingCharacterType.Krypton && !this.riderAnimations.IsPlaying("Jumping"))
        {
            this.riderAnimations.CrossFade("Driving");
            UnityEngine.Object.Instantiate(this.kryptonLandEffect, new Vector3(this.transform.position.x, 0.1f, this.transform.position.z), Quaternion.Euler(-90f, 0f, 0f));
            this.inJump = false;
            if (this.curJumpCombo > 0)
            {
                // Half a point per distance unit airborne. For example, 40 units scores 20.
                float landScore = (this.distanceTraveled - this.jumpStartDistance) * 0.5f;
                this.curJumpScore += landScore;
                this.AddScoreEx((int)landScore, this.jumpBonusPosition, new Vector3(0f, 1f, 0f), BonusType.LandedJump, "Distance ");
            }
            this.curJumpScore = 0f;
            this.curJumpCombo = 0;
        }
    }

    /// <summary>
    /// Does nothing unless wheeling, so EndStoryLevel, GotBusted and StartJump can call it without
    /// checking first.
    /// </summary>
    public virtual void FinishWheelie()
    {
        if (!this.wheelie)
        {
            return;
        }
        if (this.hasThrottleAnimation && !this.inJump)
        {
            this.riderAnimations.CrossFade("Driving", 0.2f);
        }
        if (this.hasBrakes)
        {
            if (this.brakeLight != null)
            {
                this.brakeLight.SetActiveRecursively(false);
            }
        }
        // A Krypton rider leaps at the end of every wheelie. WheelieLogic detects the landing when
        // the Jumping animation ends.
        if (this.jumpingCharacterType == JumpingCharacterType.Krypton)
        {
            this.nailWarningLeft.fltTireAudio.StopAudio();
            this.riderAnimations.CrossFade("Jumping", 0f);
            this.jumpStartDistance = this.distanceTraveled;
            this.inJump = true;
        }
        // The wheelie zoom is undone only when not leaping.
        if (this.cameraZoomOnWheelie && !this.inJump)
        {
            this.CameraZoom(0f, this.cameraZoomOnWheelieDuration);
        }
        if (this.constantShakeOnWheelie)
        {
            this.StopConstantShake();
        }
        this.bikeState.WheelieOff();
        this.tal.WheelieOff();
        this.wheelie = false;
        // Tells SetPlayerSpeed that speed is settling back after a wheelie; it clears the flag
        // once speed equals the target.
        this.finishingWheelie = true;
        this.curWheelieCombo = 0;
        this.tal.SetTargetPitch(0f);
        this.wheelieEndTime = Time.time;
        this.wheelieEndDist = this.distanceTraveled;
        this.wheelieDur = Time.time - this.wheelieStartTime;
        // An overheat locks out wheelies for the whole recovery time. A normal finish uses the
        // short cooldown and schedules when heat starts to cool.
        if (this.overheated)
        {
            this.nextWheelieTime = Time.time + this.overheatRecoveryDuration;
        }
        else
        {
            this.nextWheelieTime = Time.time + this.wheelieCooldownDuration;
            this.overheatStartCooldownTime = Time.time + this.overheatCooldownWaitDuration;
        }
        if (this.usesBurst)
        {
            // Saves the gage level the burst reached, so the cooldown drains from there.
            this.burstCompletionPercent = this.gage.percent;
            this.gage.FlashGage(this.wheelieCooldownDuration);
        }
        this.SetBikeFX(BikeFXState.On, BikeFXState.Off, BikeFXState.Ignore);
        if (!this.doWheelieAchievements)
        {
            return;
        }
        this.totalWheelieDur += this.wheelieDur;
        if (!(this.wheelieDur <= this.longestWheelieDur))
        {
            this.longestWheelieDur = this.wheelieDur;
            if (!(this.wheelieDur < 2f))
            {
                this.Kudos(1f, string.Empty + UnityBuiltins.parseInt(this.wheelieDur) + " second wheelie!");
            }
        }
        // Only the single tier matching the duration is shown. For example, a 12 s wheelie shows
        // Wheelie10 and not Wheelie5.
        if (this.wheelieDur >= 5f && this.wheelieDur < 10f)
        {
            this.achievementUI.ShowAchievement("Wheelie5");
        }
        else if (this.wheelieDur >= 10f && this.wheelieDur < 30f)
        {
            this.achievementUI.ShowAchievement("Wheelie10");
        }
        else if (this.wheelieDur >= 30f && this.wheelieDur < 60f)
        {
            this.achievementUI.ShowAchievement("Wheelie30");
        }
        else if (this.wheelieDur >= 60f)
        {
            this.achievementUI.ShowAchievement("Wheelie60");
        }
        if (this.riderIsJohnny && !(this.wheelieDur <= 30f))
        {
            this.achievementUI.ShowAchievement("JohnnyWheelie30");
        }
    }

    /// <summary>
    /// Honks twice, 0.2 s apart. The horn counts as active for 0.55 s, and a new honk is allowed
    /// after 0.75 s.
    /// </summary>
    public virtual IEnumerator DoHorn()
    {
        this.nextHornTime = Time.time + 0.75f;
        this.hornActiveTime = Time.time + 0.55f;
        this.audioSource.PlayOneShot(this.hornHonkSound);
        yield return new WaitForSeconds(0.2f);
        this.audioSource.PlayOneShot(this.hornHonkSound);
    }

    public virtual bool IsHornActive()
    {
        if (!(Time.time >= this.hornActiveTime))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Honks on the frame the first finger lands (no touches last Update) or on the Horn button. A
    /// touch in the top eighth of the screen height is ignored.
    /// </summary>
    public virtual void HornLogic()
    {
        if (Time.time < this.nextHornTime)
        {
            return;
        }
        if ((Input.touchCount >= 1 && this.lastTouchCount == 0) || Input.GetButtonDown("Horn"))
        {
            bool inHornRegion = true;
            if (Input.touchCount >= 1)
            {
                inHornRegion = Input.GetTouch(0).position.y < Screen.height - Screen.height / 8;
            }
            if (inHornRegion)
            {
                this.StartCoroutine_Auto(this.DoHorn());
            }
        }
    }

    /// <summary>
    /// Plays the flat-tire sound, or a voice line for Krypton riders. It sets nailDeath, then runs
    /// a normal non-busted death 0.1 s later.
    /// </summary>
    public virtual IEnumerator DoNailDeath()
    {
        if (this.jumpingCharacterType == JumpingCharacterType.Krypton)
        {
            this.bikeState.StartCoroutine_Auto(this.bikeState.PlayVoiceDialog(VocalSampleType.NailDeathVocals));
        }
        else
        {
            this.audioSource.PlayOneShot(this.poppedTire);
        }
        this.nailDeath = true;
        yield return new WaitForSeconds(0.1f);
        this.StartCoroutine_Auto(this.PlayerDeath(null, false));
        this.achievementUI.ShowAchievement("FlatTire");
    }

    public virtual void DisableNailWarnings()
    {
        this.nailWarningLeft._gameObject.active = false;
        this.nailWarningRight._gameObject.active = false;
    }

    /// <summary>
    /// Counts time on a shoulder (x above leftShoulderPos or below rightShoulderPos) and kills the
    /// rider at nailDeathTime. Time off the shoulders drains the counter at the same rate. For
    /// example, leaving after 2 s and returning 1 s later resumes from 1 s. Time in the air is not
    /// counted.
    /// </summary>
    public virtual void NailWarningLogic()
    {
        if (this.nailDeath || this.busted)
        {
            return;
        }
        if (this._transform.position.x > this.leftShoulderPos && !this.inJump)
        {
            this.nailDeathCounter += Time.deltaTime;
            // While on a shoulder the camera drifts toward the player; CameraLogic follows at 0.1
            // strength.
            this.cameraFollowStrength = 0.1f;
            if (this.nailDeathCounter >= this.nailDeathTime)
            {
                this.nailWarningLeft._gameObject.active = false;
                this.StartCoroutine_Auto(this.DoNailDeath());
            }
            else
            {
                this.nailWarningLeft._gameObject.active = true;
            }
        }
        else if (this._transform.position.x < this.rightShoulderPos && !this.inJump)
        {
            this.nailDeathCounter += Time.deltaTime;
            this.cameraFollowStrength = 0.1f;
            if (this.nailDeathCounter >= this.nailDeathTime)
            {
                this.nailWarningRight._gameObject.active = false;
                this.StartCoroutine_Auto(this.DoNailDeath());
            }
            else
            {
                this.nailWarningRight._gameObject.active = true;
            }
        }
        else
        {
            if (this.nailWarningLeft._gameObject.active)
            {
                this.nailWarningLeft._gameObject.active = false;
            }
            if (this.nailWarningRight._gameObject.active)
            {
                this.nailWarningRight._gameObject.active = false;
            }
            this.nailDeathCounter -= Time.deltaTime;
            if (this.nailDeathCounter < 0f)
            {
                this.nailDeathCounter = 0f;
            }
            // During a jump JumpLogic owns the follow strength, so it is not cleared here.
            if (!this.inJump)
            {
                this.cameraFollowStrength = 0f;
            }
        }
    }

    /// <summary>
    /// Rebuilds the camera's local offset from nothing each frame by adding up side follow, a timed
    /// shake, a constant shake and zoom. Nothing from the previous frame's offset remains.
    /// </summary>
    public virtual void CameraLogic()
    {
        Vector3 cameraPosition = Vector3.zero;
        Vector3 cameraAngles = Vector3.zero;
        // Keeps smoothing while follow is on or an offset remains. Within 0.001 of center the
        // offset snaps to 0.
        if (this.cameraFollowStrength > 0f || this.cameraFollowX > 0.001f || this.cameraFollowX < -0.001f)
        {
            // The target is opposite to the player's x, scaled by the follow strength, and is
            // reached with a 0.5 s SmoothDamp.
            float target = -this._transform.position.x * this.cameraFollowStrength;
            this.cameraFollowX = Mathf.SmoothDamp(this.cameraFollowX, target, ref this.cameraFollowVel, 0.5f);
            cameraPosition += new Vector3(this.cameraFollowX, 0f, 0f);
        }
        else
        {
            this.cameraFollowX = 0f;
        }
        if (Time.time < this.shake.endTime)
        {
            // Falloff goes from 1 at the shake's start to 0 at its end, so random offsets shrink
            // linearly.
            float progress = (Time.time - this.shake.startTime) / this.shake.@params.duration;
            float falloff = 1f - progress;
            if (this.shake.@params.posMagnitude > 0.0001f)
            {
                Vector3 positionRange = this.shake.@params.positionRange;
                this.shake.posOffset = new Vector3(
                    UnityEngine.Random.Range(-positionRange.x, positionRange.x),
                    UnityEngine.Random.Range(-positionRange.y, positionRange.y),
                    UnityEngine.Random.Range(-positionRange.z, positionRange.z)) * falloff;
                cameraPosition += this.shake.posOffset;
            }
            if (this.shake.@params.angleMagnitude > 0.0001f)
            {
                Vector3 angleRange = this.shake.@params.angleRange;
                this.shake.angleOffset = new Vector3(
                    UnityEngine.Random.Range(-angleRange.x, angleRange.x),
                    UnityEngine.Random.Range(-angleRange.y, angleRange.y),
                    UnityEngine.Random.Range(-angleRange.z, angleRange.z)) * falloff;
                cameraAngles += this.shake.angleOffset;
            }
        }
        if (!(this.constantShake.posMagnitude <= 0.0001f))
        {
            Vector3 positionRange = this.constantShake.positionRange;
            cameraPosition += new Vector3(
                UnityEngine.Random.Range(-positionRange.x, positionRange.x),
                UnityEngine.Random.Range(-positionRange.y, positionRange.y),
                UnityEngine.Random.Range(-positionRange.z, positionRange.z));
        }
        if (!(this.constantShake.angleMagnitude <= 0.0001f))
        {
            Vector3 angleRange = this.constantShake.angleRange;
            cameraAngles += new Vector3(
                UnityEngine.Random.Range(-angleRange.x, angleRange.x),
                UnityEngine.Random.Range(-angleRange.y, angleRange.y),
                UnityEngine.Random.Range(-angleRange.z, angleRange.z));
        }
        if (this.allowZoomFX)
        {
            // Eases from the zoom's start to end value over its duration. A duration of 0 jumps
            // straight to the end value.
            if (this.curZoomValue != this.zoom.endValue)
            {
                if (this.zoom.duration > 0f)
                {
                    this.curZoomValue = MathS.SmoothStep(this.zoom.startValue, this.zoom.endValue, (Time.time - this.zoom.startTime) / this.zoom.duration);
                }
                else
                {
                    this.curZoomValue = this.zoom.endValue;
                }
            }
            // Positive zoom moves the camera forward and down by half as much and pitches it. For
            // example, zoom 1 gives an offset of (0, −0.5, 1) and −1.6°. Negative values, such as
            // −3 for a backflip, pull it back and up.
            if (this.curZoomValue < -0.001f || this.curZoomValue > 0.001f)
            {
                cameraPosition += new Vector3(0f, -this.curZoomValue * 0.5f, this.curZoomValue);
                cameraAngles += new Vector3(-this.curZoomValue * 1.6f, 0f, 0f);
            }
        }
        this.cameraTransform.localPosition = cameraPosition;
        this.cameraTransform.localEulerAngles = cameraAngles;
    }

    /// <summary>
    /// After 2 s, plays the busted pose unless a restart cleared busted in the meantime. The
    /// pulled-over voice follows 1 s later if the run had a good jump or the rider cannot jump.
    /// </summary>
    public virtual IEnumerator PlayBustedAnimation()
    {
        yield return new WaitForSeconds(2f);
        if (!this.busted)
        {
            yield break;
        }
        this.riderAnimations.CrossFade("Busted");
        this.SetBikeFX(BikeFXState.Off, BikeFXState.Off, BikeFXState.Off);
        if (this.gotGoodJump || !this.canJump)
        {
            yield return new WaitForSeconds(1f);
            this.bikeState.StartCoroutine_Auto(this.bikeState.PlayVoiceDialog(VocalSampleType.PulledOver));
        }
    }

    /// <summary>
    /// Moves the bike sideways. When busted and pulling over, it slides x to the roadside at −4.35
    /// over 2 s. Otherwise it turns input into a smoothed lateral move scaled by speed and the
    /// current sensitivity.
    /// </summary>
    public virtual void PlayerSteeringLogic()
    {
        if (this.busted && this.pullOver)
        {
            float t = (Time.time - this.pullOverStartTime) / 2f;
            Vector3 position = this._transform.position;
            position.x = MathS.SmoothStep(this.pullOverStartPos, -4.35f, t);
            this._transform.position = position;
            // Once at the roadside, the busted animation starts and the slide stops, so this
            // happens once.
            if (!(this._transform.position.x > -4.35f))
            {
                this.StartCoroutine_Auto(this.PlayBustedAnimation());
                this.pullOver = false;
            }
        }
        else if (!this.firstFrame)
        {
            // The capped frame time keeps a slow frame from throwing the bike sideways.
            float deltaTime = playerScript.smoothDeltaTime;
            float curSensitivity = 0f;
            float t = 0f;
            // For bikes whose wheelie changes over time, t goes from 0 to 1 over
            // wheelieChangeDuration. Sensitivity and the constant shake both scale with it.
            if (this.wheelieChangeOverTime && this.wheelie)
            {
                t = MathS.Clamp01((Time.time - this.wheelieStartTime) / this.wheelieChangeDuration);
                this.curWheelieSensitivity = MathS.LerpUnclamped(this.wheelieSensitivity, this.wheelieMaxSensitivity, t);
                this.SetConstantShake(this.constantShakeOnWheelieParams.positionRange * t, this.constantShakeOnWheelieParams.angleRange * t);
            }
            if (this.doWheelieEaseInOut)
            {
                curSensitivity = MathS.LerpUnclamped(this.sensitivity, this.curWheelieSensitivity, this.wheelieEaseInOut);
            }
            else if (this.wheelie)
            {
                curSensitivity = this.curWheelieSensitivity;
            }
            else
            {
                curSensitivity = this.sensitivity;
            }
            float inputAccel = this.GetInputAcceleration(true);
            bool targetFromInput = false;
            // In a nail death, pose, jump or unstable wheelie, the target builds up from input
            // over time, so the bike keeps drifting. Plain riding uses the raw input as the
            // target.
            if (this.busted)
            {
                this.iphoneAccelTarget.x = 0f;
            }
            else if (this.nailDeath)
            {
                this.iphoneAccelTarget.x = this.iphoneAccelTarget.x + inputAccel * deltaTime * 8f;
            }
            else if (this.inPose)
            {
                this.iphoneAccelTarget.x = this.iphoneAccelTarget.x + inputAccel * deltaTime * this.poseSensitivity;
            }
            else if (this.inJump)
            {
                this.iphoneAccelTarget.x = this.iphoneAccelTarget.x + inputAccel * deltaTime * this.jumpSensitivity;
            }
            else if (this.wheelie && this.wheelieIsUnstable)
            {
                if (this.wheelieChangeOverTime)
                {
                    float stability = MathS.LerpUnclamped(this.wheelieStability, this.wheelieMaxStability, t);
                    this.iphoneAccelTarget.x = this.iphoneAccelTarget.x + inputAccel * deltaTime * stability;
                }
                else
                {
                    this.iphoneAccelTarget.x = this.iphoneAccelTarget.x + inputAccel * deltaTime * this.wheelieStability;
                }
            }
            else
            {
                this.iphoneAccelTarget.x = inputAccel;
                targetFromInput = true;
            }
            // Each frame iphoneAccel closes 4.5 times the frame time of the gap to the target. At
            // 0.02 s that is 9%.
            this.iphoneAccel.x = MathS.LerpUnclamped(this.iphoneAccel.x, this.iphoneAccelTarget.x, deltaTime * 4.5f);
            // Steering grows with speed: a factor of 1 at 28 and 1.5 at 56. Below 28 a smooth ramp
            // toward 0 at standstill also applies, so a stopped bike cannot slide.
            float steer = curSensitivity * (1f + (this.playerSpeed / 28f - 1f) * 0.5f);
            if (this.playerSpeed < 28f)
            {
                steer *= MathS.SmoothStep(0f, 1f, this.playerSpeed / 28f);
            }
            Vector3 position = this._transform.position;
            // Positive input moves the bike toward negative x.
            position.x = this._transform.position.x - this.iphoneAccel.x * steer * deltaTime;
            this._transform.position = position;
            // A target that came from raw input is used once, so the next frame starts again from
            // fresh input.
            if (targetFromInput)
            {
                this.iphoneAccelTarget.x = 0f;
            }
        }
    }

    /// <summary>
    /// Crossing either cached sidewall x kills the rider with that wall as the cause; busted riders
    /// are exempt.
    /// </summary>
    public virtual void CheckCollisions()
    {
        if (this.busted)
        {
            return;
        }
        if (this._transform.position.x > this.sidewallCollisionLeftX)
        {
            this.StartCoroutine_Auto(this.PlayerDeath(this.sidewallCollisionLeft.gameObject, false));
        }
        else if (this._transform.position.x < this.sidewallCollisionRightX)
        {
            this.StartCoroutine_Auto(this.PlayerDeath(this.sidewallCollisionRight.gameObject, false));
        }
    }

    /// <summary>
    /// Each score threshold fires once per run. The chain counters continue from the saved values,
    /// so the third run in a row that reaches 10000 also shows Chain10K;
    /// CommitLocalStatsToPlayerPrefs zeroes a chain on a run that ends below its threshold.
    /// </summary>
    public virtual void CheckAchievements()
    {
        if (!this.achv_p10000 && !(this.score < 10000f))
        {
            this.achievementUI.ShowAchievement("p10000");
            this.achv_p10000 = true;
            this.chain10k = this.chain10k + 1;
            if (this.chain10k >= 3)
            {
                this.achievementUI.ShowAchievement("Chain10K");
            }
        }
        if (!this.achv_p15000 && !(this.score < 15000f))
        {
            this.achv_p15000 = true;
            this.chain15k = this.chain15k + 1;
            if (this.chain15k >= 3)
            {
                this.achievementUI.ShowAchievement("Chain15K");
            }
        }
        if (!this.achv_p20000 && !(this.score < 20000f))
        {
            this.achievementUI.ShowAchievement("p20000");
            this.achv_p20000 = true;
            this.chain20k = this.chain20k + 1;
            if (this.chain20k >= 3)
            {
                this.achievementUI.ShowAchievement("Chain20K");
            }
        }
        if (!this.achv_p30000 && !(this.score < 30000f))
        {
            this.achievementUI.ShowAchievement("p30000");
            this.achv_p30000 = true;
        }
    }

    public virtual void CalcSmoothDeltaTime()
    {
        // Capped at 0.05 s, so a slower frame steers as if it ran at 20 fps.
        playerScript.smoothDeltaTime = Time.deltaTime;
        if (!(playerScript.smoothDeltaTime <= 0.05f))
        {
            playerScript.smoothDeltaTime = 0.05f;
        }
    }

    /// <summary>
    /// Per-frame driver. When paused it does nothing. After death it only saves stats and runs the
    /// camera. At a story finish it only eases speed. While riding it runs input, steering,
    /// hazards, speed, camera, score and achievements, in that order.
    /// </summary>
    public virtual void Update()
    {
        if (this.globalState.isPaused)
            return;

        CalcSmoothDeltaTime();
        if (this.passedFinishline)
        {
            // After the finish line the bike rolls on along −z at its finishing speed until z
            // reaches −30.
            if (!(this.transform.position.z <= -30f))
            {
                Vector3 position = this.transform.position;
                position.z = this.transform.position.z - this.passedFinishlineSpeed * Time.deltaTime;
                this.transform.position = position;
            }
        }
        if (!this.isAlive)
        {
            // In endless mode, stats are saved once the wreck has stopped moving or 10 s after the
            // run ended, whichever comes first.
            if (this.curGameMode == 0)
            {
                if (this.playerSpeed <= 0f || Time.time - this.gameEndTime > 10f)
                {
                    if (!this.didUpdateStats)
                    {
                        CommitLocalStatsToPlayerPrefs();
                    }
                }
            }
            CameraLogic();
        }
        else if (this.endingLevel)
        {
            if (this.setSpeed)
            {
                SetPlayerSpeed();
            }
        }
        else
        {
            if (this.hasWheelieCapability)
            {
                WheelieLogic();
            }
            if (this.hasHornCapability)
            {
                HornLogic();
            }
            if (this.hasTrickAnimations)
            {
                PoseLogic();
            }
            if (this.hasLeanAnimations)
            {
                LeanLogic();
            }
            if (!this.busted)
            {
                JumpLogic();
            }
            PlayerSteeringLogic();
            CheckCollisions();
            // CheckCollisions may already have killed the rider: StartCoroutine runs PlayerDeath
            // up to its first yield, and by then isAlive is false. The rest of the frame is
            // skipped.
            if (!this.isAlive)
            {
                return;
            }
            NailWarningLogic();
            SetPlayerSpeed();
            CameraLogic();
            if (this.distanceBasedScore && !this.busted)
            {
                this.score += this.playerSpeed * Time.deltaTime * this.distancePointMultiplier;
            }
            // The new-high-score banner shows once, when the score passes this character's stored
            // best. It is not shown on a character's first run.
            if (this.score + 1f > this.charHighScore && !this.setNewHighScore && !this.firstTimePlayingCurChar)
            {
                this.setNewHighScore = true;
                this.achievementUI.StartCoroutine_Auto(this.achievementUI.ShowLocalAchievement(this.newHighScore));
            }
            if (this.possibleToMeet5kScoreAchievement && !(this.score < 5000f))
            {
                this.possibleToMeet5kScoreAchievement = false;
                this.set5kPref = true;
                this.achievementUI.ShowAchievement("Score5kWith4Characters");
            }
            if (this.possibleToMeet10kScoreAchievement && !(this.score < 10000f))
            {
                this.possibleToMeet10kScoreAchievement = false;
                this.set10kPref = true;
                this.achievementUI.ShowAchievement("Score10kWith6Characters");
            }
            this.distanceTraveled += this.playerSpeed * Time.deltaTime;
            this.scenarioDistanceTraveled += this.playerSpeed * Time.deltaTime;
            this.playTime += Time.deltaTime;
            if (!this.inJump)
            {
                LaneSplitLogic();
            }
            CheckAchievements();
            this.firstFrame = false;
            // Saved for HornLogic's next frame, to detect a finger landing.
            this.lastTouchCount = Input.touchCount;
        }
    }

    /// <summary>
    /// Jump state machine while jumpUpdate is set. The phases are airborne (optionally crunching),
    /// landing animation, and done. When not jumping, it handles a Megan rider's suspension crunch
    /// during a wheelie.
    /// </summary>
    public virtual void JumpLogic()
    {
        if (this.jumpUpdate)
        {
            // Landing animation over, or the rider died mid-jump. This swaps back to the high-res
            // bike (only when alive), resumes Driving and plays the landing voice.
            if ((this.landing && !this.animatedBikeAnimation.IsPlaying(this.curLandAnim)) || !this.isAlive)
            {
                this.cameraFollowStrength = 0f;
                this.jumpUpdate = false;
                this.landing = false;
                this.animatedBikeModel.SetActiveRecursively(false);
                this.riderAnimations.Play("Driving");
                if (this.isAlive)
                {
                    this.ActivateBikeAndPlayerModel(true);
                }
                this.bikeState.StartCoroutine_Auto(this.bikeState.PlayVoiceDialog(VocalSampleType.Land));
                if (this.inBackflip)
                {
                    this.inBackflip = false;
                    this.achievementUI.ShowAchievement("MeganBackflip");
                }
            }
            else if (!this.animatedBikeAnimation.IsPlaying(this.curJumpAnim) && !this.landing)
            {
                this.StartCoroutine_Auto(this.BounceZoom(1f, 0.25f));
                this.CameraShake(new Vector3(0.1f, 0.1f, 0f), Vector3.zero, 0.5f);
                this.cameraFollowStrength = 0f;
                this.inJump = false;
                this.bikeState.OnLand();
                this.animatedBikeAnimation.Play(this.curLandAnim);
                this.landing = true;
                float landScore = (this.distanceTraveled - this.jumpStartDistance) * 1.5f;
                this.curJumpScore += landScore;
                this.AddScoreEx((int) landScore, this.jumpBonusPosition, new Vector3(0f, 1f, 0f), BonusType.LandedJump, "Distance ");
                if (!(this.curJumpScore <= (float)this.bestJump))
                {
                    this.bestJump = Mathf.FloorToInt(this.curJumpScore);
                }
                string jumpRating = null;
                string pointsText = string.Format("{0} Points", Mathf.FloorToInt(this.curJumpScore));
                // Epic (500 and up) and Great (400 and up) use the big bonus line and count as
                // good jumps. Lower totals get a kudos rating from Impressive down to OK.
                if (this.curJumpScore >= 500f)
                {
                    this.bonusText.StartBonus("Epic Jump!", this.lanesplitSound, false, 0f);
                    this.gotGoodJump = true;
                }
                else if (this.curJumpScore >= 400f)
                {
                    this.bonusText.StartBonus("Great Jump!", this.lanesplitSound, false, 0f);
                    this.gotGoodJump = true;
                }
                else if (this.curJumpScore >= 300f)
                {
                    jumpRating = "Impressive Jump!";
                }
                else if (this.curJumpScore >= 200f)
                {
                    jumpRating = "Nice Jump!";
                }
                else if (this.curJumpScore >= 150f)
                {
                    jumpRating = "Good Jump!";
                }
                else
                {
                    jumpRating = "OK Jump";
                }
                // Only Epic and Great leave the rating null. Rated jumps show the rating at once
                // at 1.25 scale and the points 2.5 s later; Epic and Great show only the points,
                // after 1 s.
                if (jumpRating != null)
                {
                    this.StartCoroutine_Auto(this.KudosEx(0f, string.Format("{0}", jumpRating), 1.25f));
                    this.Kudos(2.5f, pointsText);
                }
                else
                {
                    this.Kudos(1f, pointsText);
                }
                this.curJumpScore = 0f;
                this.curJumpCombo = 0;
            }
            else if (this.jumpingCharacterType == JumpingCharacterType.Megan && this.suspensionCrunching)
            {
                float distFromRamp = this.distanceTraveled - this.jumpStartDistance;
                if (!this.wheelieButtonDown || distFromRamp > 10f)
                {
                    this.SuspensionCrunch(false);
                    this.cameraFollowStrength = 0.3f;
                    if (this.inJump)
                    {
                        this.PlayJumpAnimation(true, distFromRamp);
                    }
                }
            }
            else
            {
                this.cameraFollowStrength = 0.3f;
            }
        }
        else if (this.jumpingCharacterType == JumpingCharacterType.Megan)
        {
            // On the ground, holding a wheelie past suspensionDownTime starts the crunch, and
            // releasing the input ends it.
            if (this.wheelieButtonDown && this.wheelie && Time.time >= this.suspensionDownTime && !this.suspensionCrunching)
            {
                this.SuspensionCrunch(true);
            }
            else if (!this.wheelieButtonDown && this.suspensionCrunching)
            {
                this.SuspensionCrunch(false);
            }
        }
    }

    /// <summary>
    /// Crunching pulls the camera follow to 0.1, and releasing sets it to 0. JumpLogic may raise it
    /// again straight after.
    /// </summary>
    public virtual void SuspensionCrunch(bool on)
    {
        this.suspensionCrunching = on;
        if (!on)
        {
            this.cameraFollowStrength = 0f;
        }
        else
        {
            this.cameraFollowStrength = 0.1f;
        }
    }

    /// <summary>
    /// Takes the next pooled text in turn and resets its position and rotation. With 20 entries,
    /// the 21st call reuses the first, even if that text is still showing.
    /// </summary>
    public virtual FloatingText3D GetFloatingText(Vector3 position)
    {
        int index = (int)(this.floatingTextIndex % this.floatingTextPool.Length);
        FloatingText3D floatingText3D = this.floatingTextPool[index];
        floatingText3D._transform.position = position;
        floatingText3D._transform.localRotation = Quaternion.identity;
        this.floatingTextIndex = this.floatingTextIndex + 1;
        return floatingText3D;
    }

    /// <summary>
    /// Applies one scored event by type, with its combo, sound pitch and floating text. It does
    /// nothing when dead or when bonuses are off. Each call takes two pooled texts, even for types
    /// that show one.
    /// </summary>
    public virtual void AddScoreEx(int baseScore, Vector3 pos, Vector3 vel, BonusType curBonusType, string bonusText)
    {
        if (!this.isAlive)
        {
            return;
        }
        if (!this.giveBonuses)
        {
            return;
        }
        int bonus = 0;
        FloatingText3D bonusFloatingText = this.GetFloatingText(pos + new Vector3(0f, -1f, 0f));
        Transform bonusTextTransform = bonusFloatingText._transform;
        FloatingText3D scoreFloatingText = this.GetFloatingText(pos);
        Transform scoreTextTransform = scoreFloatingText._transform;
        bonusTextTransform.localEulerAngles = new Vector3(0f, 0f, 0f);
        scoreTextTransform.localEulerAngles = new Vector3(0f, 0f, 0f);
        if (curBonusType == BonusType.Wheelie)
        {
            if (this.wheelie && this.giveWheelieBonus)
            {
                this.curWheelieCombo = this.curWheelieCombo + 1;
                // Wheelie combo level is capped at wheelieBonusMaxCombo. With increment 5, the
                // third bonus adds base + 15 and raises the sound pitch to 1 + 2 × 0.05 = 1.1.
                int comboLevel = MathS.Min(this.curWheelieCombo, this.wheelieBonusMaxCombo);
                bonus = comboLevel * this.wheelieBonusIncrement;
                this.score += baseScore + bonus;
                this.pitch = 1f + (comboLevel - 1) * 0.05f;
                bonusFloatingText.SetText(string.Format("{0}+{1}", bonusText, bonus), new Vector3(0f, 1.2f, 0f), 1f, new Color(0.5f, 1f, 0.5f), true, 0.2f, this.bigPointSound, this.pitch, 0.1f);
                this.scoreAddText.StartBonus(string.Format("+{0}", bonus), null, false, 0f);
                scoreFloatingText.SetText(baseScore.ToString(), new Vector3(0f, 2f, 0f), 1f, Color.white, true, 0.3f, this.smallPointSound, 1f, 0f);
            }
        }
        else if (curBonusType == BonusType.Jump)
        {
            this.curJumpCombo = this.curJumpCombo + 1;
            // Jump bonuses multiply by the combo without a cap; only the pitch caps at 10. For
            // example, a third 50-point bonus adds 150. Each line is drawn 0.25 further back so
            // the texts stack.
            bonus = this.curJumpCombo * baseScore;
            this.curJumpScore += bonus;
            this.score += bonus;
            Vector3 localPosition = bonusTextTransform.localPosition;
            localPosition.z = bonusTextTransform.localPosition.z - (this.curJumpCombo - 1) * 0.25f;
            bonusTextTransform.localPosition = localPosition;
            this.pitch = 1f + (MathS.Min(this.curJumpCombo, 10) - 1) * 0.05f;
            bonusFloatingText.SetText(string.Format("{0}+{1}", bonusText, bonus), new Vector3(0f, 1.2f, 0f), 1f, new Color(0.5f, 1f, 0.5f), true, 0.2f, this.bigPointSound, this.pitch, 0.1f);
            this.scoreAddText.StartBonus(string.Format("+{0}", bonus), null, false, 0f);
            if (this.jumpingCharacterType == JumpingCharacterType.Megan)
            {
                this.meganJumpTotal = this.meganJumpTotal + 1;
            }
            // Checked outside the Megan branch, but only a Megan jump increments the total.
            if (this.meganJumpTotal == 100)
            {
                this.achievementUI.ShowAchievement("MeganJump100");
            }
        }
        else if (curBonusType == BonusType.JumpTrick)
        {
            this.curJumpCombo = this.curJumpCombo + 1;
            bonus = this.curJumpCombo * baseScore;
            this.curJumpScore += bonus;
            this.score += bonus;
            Vector3 localPosition = bonusTextTransform.localPosition;
            localPosition.z = bonusTextTransform.localPosition.z - (this.curJumpCombo - 1) * 0.25f;
            bonusTextTransform.localPosition = localPosition;
            this.pitch = 1f + (MathS.Min(this.curJumpCombo, 10) - 1) * 0.05f;
            bonusFloatingText.SetText(string.Format("{0}+{1}", bonusText, bonus), new Vector3(0f, 1.2f, 0f), 1f, new Color(0.5f, 1f, 0.5f), true, 0.2f, this.bigPointSound, this.pitch, 0.1f);
            this.scoreAddText.StartBonus(string.Format("+{0}", bonus), null, false, 0f);
        }
        else if (curBonusType == BonusType.LandedJump)
        {
            this.score += baseScore;
            bonusFloatingText.SetText(string.Format("{0}+{1}", bonusText, baseScore), new Vector3(0f, 1.2f, 0f), 1f, new Color(0.5f, 1f, 0.5f), true, 0.2f, null, 1f, 0.1f);
            this.scoreAddText.StartBonus(string.Format("+{0}", baseScore), null, false, 0f);
        }
        else if (curBonusType == BonusType.Slalom)
        {
            this.curSlalomCombo = this.curSlalomCombo + 1;
            // Slalom points double while a wheelie has lasted more than 1 s. For example, combo 3
            // on base 20 gives 120 instead of 60.
            if (this.wheelie && Time.time - this.wheelieStartTime > 1f)
            {
                bonus = this.curSlalomCombo * (baseScore * 2);
            }
            else
            {
                bonus = this.curSlalomCombo * baseScore;
            }
            this.score += bonus;
            this.pitch = 1f + (MathS.Min(this.curSlalomCombo, 10) - 1) * 0.05f;
            bonusFloatingText.SetText(string.Format("{0}+{1}", bonusText, bonus), new Vector3(0f, 1.2f, 0f), 0.5f, new Color(0.5f, 1f, 0.5f), true, 0.2f, this.bigPointSound, this.pitch, 0.1f);
            this.scoreAddText.StartBonus(string.Format("+{0}", bonus), null, false, 0f);
        }
        else if (curBonusType == BonusType.BonusCone)
        {
            this.curConeCombo = this.curConeCombo + 1;
            // Cone combo is capped at 10 × base. For example, the twelfth cone on base 10 gives
            // 100.
            bonus = MathS.Min(this.curConeCombo, 10) * baseScore;
            this.score += bonus;
            this.pitch = 1f + (MathS.Min(this.curConeCombo, 10) - 1) * 0.05f;
            bonusFloatingText.SetText(string.Format("{0}+{1}", bonusText, bonus), new Vector3(0f, 1.2f, 0f), 0.5f, new Color(0.5f, 1f, 0.5f), true, 0.2f, this.bigPointSound, this.pitch, 0.1f);
            this.scoreAddText.StartBonus(string.Format("+{0}", bonus), null, false, 0f);
        }
        else if (curBonusType == BonusType.HazardCone)
        {
            this.score += baseScore;
            bonusFloatingText.SetText(baseScore.ToString(), new Vector3(0f, 1.2f, 0f), 0.5f, Color.white, true, 0.2f, this.hazardConeSound, 1f, 0.1f);
        }
        else if (curBonusType == BonusType.Car)
        {
            this.score += baseScore;
            scoreFloatingText.SetText(baseScore.ToString(), new Vector3(0f, 2f, 0f), 1f, Color.white, true, 0.3f, this.smallPointSound, 1f, 0f);
        }
        else if (curBonusType == BonusType.Gift)
        {
            this.curGiftCombo = this.curGiftCombo + 1;
            if (this.curGiftCombo == 8)
            {
                this.achievementUI.ShowAchievement("MaxGiftBonus");
            }
            // Gift combo is capped at 8 × base. The eighth gift in a row shows the MaxGiftBonus
            // achievement.
            bonus = MathS.Min(this.curGiftCombo, 8) * baseScore;
            this.score += bonus;
            this.pitch = 1f + (MathS.Min(this.curGiftCombo, 8) - 1) * 0.05f;
            bonusFloatingText.SetText(string.Format("{0}+{1}", bonusText, bonus), new Vector3(0f, 1.2f, 0f), 0.5f, new Color(0.5f, 1f, 0.5f), true, 0.2f, this.bigPointSound, this.pitch, 0.1f);
            this.scoreAddText.StartBonus(string.Format("+{0}", bonus), null, false, 0f);
            this.bikeState.StartCoroutine_Auto(this.bikeState.PlayVoiceDialog(VocalSampleType.GiftPickup));
            this.totalGiftsThisCycle = this.totalGiftsThisCycle + 1;
        }
        // A negative base score cannot push the total below zero.
        if (!(this.score >= 0f))
        {
            this.score = 0f;
        }
        curBonusType = BonusType.None;
    }

    public virtual void AddScore(int baseScore, Vector3 pos, Vector3 vel, BonusType curBonusType)
    {
        this.AddScoreEx(baseScore, pos, vel, curBonusType, string.Empty);
    }

    public virtual void ResetGiftBonus()
    {
        this.curGiftCombo = 0;
    }

    public virtual void ResetConeBonus()
    {
        this.curConeCombo = 0;
    }

    public virtual void ResetSlalomBonus()
    {
        this.curSlalomCombo = 0;
        this.lastCarPassSide = CarPassSide.None;
    }

    /// <summary>
    /// Adds a horn-honk reward straight to the score, with no combo, and shows it with a floating
    /// text parented to the camera.
    /// </summary>
    public virtual void AddHornHonkScore(int honkScore, Vector3 pos, Vector3 vel)
    {
        if (!this.isAlive)
        {
            return;
        }
        if (!this.giveBonuses)
        {
            return;
        }
        this.score += honkScore;
        this.scoreAddText.StartBonus(string.Format("+{0}", honkScore), null, false, 0f);
        this.audioSource.PlayOneShot(this.bigPointSound);
        FloatingText3D honkText = this.GetFloatingText(pos + new Vector3(0f, -1f, 0f));
        Transform textTransform = honkText._transform;
        textTransform.parent = this.cameraTransform;
        textTransform.localEulerAngles = new Vector3(0f, 0f, 0f);
        honkText.SetText(string.Format("+{0}", honkScore), new Vector3(0f, 1.2f, 0f), 1f, new Color(0.5f, 1f, 0.5f), true, 0.2f, null, 1f, 0.1f);
    }

    /// <summary>
    /// Slalom scoring: passes must alternate sides. For example, left, right, left scores combos 1,
    /// 2 and 3. A second left in a row resets the combo without scoring, and the next right starts
    /// again at 1.
    /// </summary>
    public virtual void CheckSlalomObject(CarPassSide side, Vector3 pos, float points)
    {
        if (side == this.lastCarPassSide)
        {
            this.ResetSlalomBonus();
        }
        else
        {
            AddScore((int) points, new Vector3(pos.x + 2f, pos.y, pos.z), new Vector3(0f, 0.5f, 0f), BonusType.Slalom);
        }
        this.lastCarPassSide = side;
    }

    public virtual void PassedCar(carBehavior car, CarPassSide side, bool passedOnShoulder)
    {
        this.carsPassed = this.carsPassed + 1;
        this.totalCarsPassed = this.totalCarsPassed + 1;
    }

    /// <summary>
    /// Moves playerSpeed toward a target picked from the state. Busted slows to 15, then to 0 at
    /// the roadside. Cruising uses speed, a wheelie uses wheelieSpeed or brakes, and after a
    /// wheelie the bike decelerates. Acceleration is chosen per case and is 0 in the air.
    /// </summary>
    public virtual void SetPlayerSpeed()
    {
        float acceleration = this.accel;
        if (this.busted)
        {
            // A busted bike rolls at 15 until it is past x = −3, then stops.
            if (this._transform.position.x > -3f)
            {
                this.targetSpeed = 15f;
            }
            else
            {
                this.targetSpeed = 0f;
            }
        }
        else
        {
            this.targetSpeed = this.speed;
        }
        if (this.syncAnimationToPlayerSpeed)
        {
            // A Krypton rider's run animation speed follows speed / 30 with a floor of 0.4. For
            // example, 60 gives 2.
            float animSpeed = this.playerSpeed / 60f * 2f;
            this.kryptonRun.speed = MathS.Max(0.4f, animSpeed);
            acceleration = this.startOfGameAccel * 2f;
        }
        else if (this.playerSpeed < 28f)
        {
            // Below 28, start acceleration is scaled by how fast the target is. For example, a
            // target of 48 uses 2.5 × startOfGameAccel.
            acceleration = this.startOfGameAccel;
            if (this.targetSpeed > 50f)
            {
                acceleration = this.startOfGameAccel * 3f;
            }
            else if (this.targetSpeed > 45f)
            {
                acceleration = this.startOfGameAccel * 2.5f;
            }
            else if (this.targetSpeed > 40f)
            {
                acceleration = this.startOfGameAccel * 2f;
            }
            else if (this.targetSpeed > 35f)
            {
                acceleration = this.startOfGameAccel * 1.5f;
            }
        }
        if (this.inJump)
        {
            acceleration = 0f;
        }
        else if (this.wheelie)
        {
            if (this.wheelieSpeed > this.targetSpeed)
            {
                this.targetSpeed = this.wheelieSpeed;
                if (this.usesBurst)
                {
                    // A burst reaches wheelieSpeed in burstDuration. For example, from 35 to 50
                    // over 1.5 s gives 10 per second.
                    acceleration = (this.wheelieSpeed - this.speed) / this.burstDuration;
                }
                else
                {
                    acceleration = this.wheelieAccel;
                }
            }
            else if (this.hasBrakes && this.wheelieSpeed < this.targetSpeed)
            {
                float brakeSpeed = this.playerSpeed * 0.75f;
                if (brakeSpeed <= 26f)
                {
                    this.targetSpeed = 26f;
                }
                else
                {
                    this.targetSpeed = brakeSpeed;
                }
                acceleration = this.wheelieAccel;
            }
        }
        else if (this.playerSpeed > this.targetSpeed)
        {
            // Right after a burst, speed drops from wheelieSpeed over the cooldown time instead of
            // at the normal decel rate.
            if (this.usesBurst && Time.time < this.nextWheelieTime)
            {
                acceleration = (this.wheelieSpeed - this.targetSpeed) / this.wheelieCooldownDuration;
            }
            else
            {
                acceleration = this.decel;
            }
        }
        // Steps toward the target and clamps there, so no overshoot.
        if (this.playerSpeed < this.targetSpeed)
        {
            this.playerSpeed = MathS.Min(this.playerSpeed + acceleration * Time.deltaTime, this.targetSpeed);
        }
        else if (this.playerSpeed > this.targetSpeed)
        {
            this.playerSpeed = MathS.Max(this.playerSpeed - acceleration * Time.deltaTime, this.targetSpeed);
        }
        // The speed gage maps 28 to wheelieSpeed onto 0 to 1. For example, speed 39 with
        // wheelieSpeed 50 shows 0.5.
        if (this.useWheelieSpeedGage && (this.wheelie || this.playerSpeed > this.targetSpeed))
        {
            this.gage.SetPercent((this.playerSpeed - 28f) / (this.wheelieSpeed - 28f), false);
        }
        if (this.busted)
        {
            return;
        }
        if (this.playerSpeed != this.targetSpeed && !this.wheelie && !this.finishingWheelie)
        {
            this.setTimeStamp = false;
        }
        else if (this.playerSpeed == this.targetSpeed)
        {
            if (this.finishingWheelie)
            {
                this.finishingWheelie = false;
            }
            if (!this.setTimeStamp)
            {
                this.setTimeStamp = true;
            }
        }
    }

    /// <summary>
    /// Contacts are counted only after death, for the wreck's sliding force in FixedUpdate.
    /// </summary>
    public virtual void OnCollisionEnter(Collision other)
    {
        if (!this.isAlive)
        {
            this.applyFriction = this.applyFriction + 1;
        }
    }

    public virtual void OnCollisionExit(Collision other)
    {
        if (!this.isAlive)
        {
            this.applyFriction = this.applyFriction - 1;
        }
    }

    /// <summary>
    /// Turns every trigger collider in the scene solid, so the wreck and ragdoll bounce off objects
    /// they would otherwise pass through.
    /// </summary>
    public virtual void TurnAllTriggersSolid()
    {
        GameObject[] gameObjects = (GameObject[]) UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
        for (int i = 0; i < gameObjects.Length; i = i + 1)
        {
            if ((bool) gameObjects[i].collider)
            {
                gameObjects[i].collider.isTrigger = false;
            }
        }
    }

    /// <summary>
    /// Credits cash at once and adds it to the stored PlayerCash total. Points are truncated before
    /// conversion: 1234.9 at 0.01 gives parseInt(12.34) = 12.
    /// </summary>
    public virtual void AddCash(float points, float conversionFactor)
    {
        if (!this.enableCash)
        {
            return;
        }
        int cashAdd = UnityBuiltins.parseInt(UnityBuiltins.parseInt(points) * conversionFactor);
        this.cash = this.cash + cashAdd;
        PlayerPrefs.SetInt("PlayerCash", PlayerPrefs.GetInt("PlayerCash", 0) + cashAdd);
    }

    /// <summary>
    /// Animates one cash bonus. After a 0.5 s pause, the points label counts down at countdownSpeed
    /// per second while the displayed cash climbs in step. For example, 5000 points at 1000 per
    /// second take 5 s and add 50. Skipping jumps to the final values.
    /// </summary>
    public virtual IEnumerator CountCash(string reason, float points, float conversionFactor, float countdownSpeed)
    {
        if (!this.enableCash)
        {
            yield break;
        }
        int ipoints = UnityBuiltins.parseInt(points);
        int cashAdd = UnityBuiltins.parseInt(ipoints * conversionFactor);
        // A bonus worth no cash is not shown at all.
        if (cashAdd == 0)
        {
            yield break;
        }
        float pointsLeft = ipoints;
        int baseCashCount = this.cashCountUp;
        this.cashBonusReason = reason;
        this.cashBonusReasonValue = ipoints;
        float yieldTime = Time.time + 0.5f;
        while (!this.skipCashCount && Time.time < yieldTime)
        {
            yield return null;
        }
        while (this.cashBonusReasonValue > 0 && !this.skipCashCount)
        {
            pointsLeft -= Time.deltaTime * countdownSpeed;
            this.cashBonusReasonValue = UnityBuiltins.parseInt(pointsLeft);
            this.cashCountUp = (int)((ipoints - this.cashBonusReasonValue) * conversionFactor + baseCashCount);
            yield return null;
        }
        this.cashCountUp = baseCashCount + cashAdd;
        this.cashBonusReason = string.Empty;
        this.cashBonusReasonValue = 0;
    }

    /// <summary>
    /// After the score UI's start delay, hides the high-score line, relabels the score as a new
    /// high score, wiggles it and centers the number.
    /// </summary>
    public virtual IEnumerator DoNewHighScoreAnimation()
    {
        if (!this.enableCash)
        {
            yield break;
        }
        yield return new WaitForSeconds(this.yourScoreUI.yieldOnStartTime);
        this.highScoreNumb.gameObject.active = false;
        this.highScoreText.gameObject.active = false;
        this.yourScoreText.text = "New High Score!";
        this.StartCoroutine(GarletecUtils.LongWiggle(this.yourScoreText.transform));
        Vector3 localPosition = this.scoreNumText.transform.localPosition;
        localPosition.x = 0f;
        this.scoreNumText.transform.localPosition = localPosition;
    }

    public virtual void SkipCashCount()
    {
        this.skipCashCount = true;
    }

    /// <summary>
    /// Credits distance cash (0.01 per unit beyond the first 1000) and wheelie cash (1 per second)
    /// before animating. Leaving or skipping the animation cannot lose the cash. After the bonus
    /// panel scrolls in, each count plays in turn, then the total scrolls in.
    /// </summary>
    public virtual IEnumerator DoCashCountUp()
    {
        if (!this.enableCash)
        {
            yield break;
        }
        float distancePoints = MathS.Max(this.distanceTraveled - 1000f, 0f);
        float wheeliePoints = this.totalWheelieDur;
        this.cashTotalUI.gameObject.SetActiveRecursively(false);
        this.AddCash(distancePoints, 0.01f);
        this.AddCash(wheeliePoints, 1f);
        while (!this.cashBonusUI.finishedScrolling)
        {
            yield return null;
        }
        yield return this.StartCoroutine_Auto(this.CountCash("Distance", distancePoints, 0.01f, 1000f));
        yield return this.StartCoroutine_Auto(this.CountCash("Wheelie Time", wheeliePoints, 1f, 20f));
        if (this.cash != 0)
        {
            yield return new WaitForSeconds(0.2f);
        }
        this.cashBonusReason = string.Empty;
        this.cashCountUp = this.cash;
        this.cashTotalUI.gameObject.SetActiveRecursively(true);
        this.cashTotalUI.StartCoroutine_Auto(this.cashTotalUI.DoScroll());
    }

    /// <summary>
    /// Story mode saves a best score per level and bike, then stops. Endless mode updates the high
    /// score and submits the run; the global submission is skipped when busted because
    /// PullOverDelay sends it. One second later it saves the jump counts and reports to the
    /// leaderboards.
    /// </summary>
    public virtual IEnumerator SubmitScoreAndAchievements()
    {
        this.iscore = UnityBuiltins.parseInt(this.score);
        if (this.curGameMode == 1)
        {
            string key = "StoryHighScore" + this.curGameLevel + this.bikeSettings.bikeModel.name;
            int curStoryHighScore = PlayerPrefs.GetInt(key, 0);
            if (!(this.score <= curStoryHighScore))
            {
                this.storyHighScore = (int) this.score;
                PlayerPrefs.SetInt(key, (int) this.score);
            }
            else
            {
                this.storyHighScore = curStoryHighScore;
            }
            yield break;
        }
        if (this.iscore > this.hiScore)
        {
            this.hiScore = this.iscore;
            this.StartCoroutine_Auto(this.DoNewHighScoreAnimation());
        }
        if (!this.busted)
        {
            this.globalScoreHandler.StartCoroutine_Auto(this.globalScoreHandler.SubmitScore(this.iscore, (int) this.playTime, UnityBuiltins.parseInt(this.longestWheelieDur), this.hiScore, false));
        }
        yield return new WaitForSeconds(1f);
        if (this.canJump && this.jumpingCharacterType == JumpingCharacterType.Megan)
        {
            PlayerPrefs.SetInt("MeganSemisJumped", this.meganSemisJumped);
            PlayerPrefs.SetInt("MeganJumpTotal", this.meganJumpTotal);
        }
        GameCenter.ReportScore(this.iscore, "TopScores");
        GameCenter.ReportScore(UnityBuiltins.parseInt(this.longestWheelieDur), "LongestWheelies");
        this.achievementUI.ReportCompletedAchievements();
    }

    /// <summary>
    /// Ends a story level at the finish line. FinishWheelie runs while isAlive is still true.
    /// FinalizeGame starts while endingLevel is set, so it plays the looping level-passed music.
    /// The bike then rolls on at its last speed.
    /// </summary>
    public virtual void EndStoryLevel()
    {
        this.DisableNailWarnings();
        this.endingLevel = true;
        this.levelPassedUI.SetActiveRecursively(true);
        this.FinishWheelie();
        this.bikeState.StopAllSound();
        this.lastSpeed = this.playerSpeed;
        this.StartCoroutine_Auto(FinalizeGame());
        this.CalculateBonusAmount();
        this.passedFinishlineSpeed = this.playerSpeed;
        this.passedFinishline = true;
        this.playerSpeed = 0f;
        this.isAlive = false;
        this.setSpeed = false;
        this.guiInteraction.enableTouchRegionHack = false;
        int nextLevel = this.curGameLevel + 1;
        // Unlocks the next level when the one just finished was the highest unlocked and another
        // exists. For example, with curMaxLevel 1, finishing level 0 unlocks level 1 and stores 2.
        if (nextLevel == this.curMaxLevel && nextLevel < this.bikeSettings.storyModeSettings.storyLevelSettings.Length)
        {
            this.bonusText.StartBonus("New Level Unlocked!", this.levelUnlockedSound, true, 5.2f);
            this.curMaxLevel = this.curMaxLevel + 1;
            PlayerPrefs.SetInt("CurrentMaxLevel" + this.bikeSettings.bikeModel.name, this.curMaxLevel);
        }
    }

    /// <summary>
    /// Gives 1 to 3 awards by comparing the score to the level's two thresholds, and writes to
    /// PlayerPrefs only when that beats the stored award. For example, with thresholds 5000 and
    /// 8000 and a stored 2, a score of 9000 saves 3, while 6000 writes nothing and shows 2.
    /// </summary>
    public virtual void CalculateBonusAmount()
    {
        if (!this.calculateBonusAmount)
        {
            Debug.LogError("Could not calculate bonus amount due to variable 'qualify amounts' on " + this.bikeSettings.bikeModel.name + " not properly set or formatted");
            return;
        }
        string key = "AwardsEarned" + this.bikeSettings.bikeModel + this.curGameLevel;
        if (!(this.score < this.curAwardQualifyAmount2))
        {
            if (this.curAwardAmount < 3)
            {
                PlayerPrefs.SetInt(key, 3);
            }
            this.curAwardAmount = 3;
        }
        else if (!(this.score < this.curAwardQualifyAmount1))
        {
            if (this.curAwardAmount < 2)
            {
                PlayerPrefs.SetInt(key, 2);
            }
            this.curAwardAmount = 2;
        }
        else
        {
            if (this.curAwardAmount < 1)
            {
                PlayerPrefs.SetInt(key, 1);
            }
            this.curAwardAmount = 1;
        }
        this.levelEndAward.SetCurrentAward(this.curAwardAmount);
    }

    /// <summary>
    /// Moves the stored current level on if one exists; either way it restarts the game, which
    /// loads that level.
    /// </summary>
    public virtual void PlayNextLevel()
    {
        int nextLevel = this.curGameLevel + 1;
        if (nextLevel < this.bikeSettings.storyModeSettings.storyLevelSettings.Length)
        {
            PlayerPrefs.SetInt("CurrentLevel", nextLevel);
        }
        this.StartCoroutine_Auto(RestartGame());
    }

    /// <summary>
    /// Ignored while a cop is being evaded. A busted death keeps isAlive true, so Update keeps
    /// running steering and SetPlayerSpeed: the bike slows, pulls over and stops.
    /// </summary>
    public virtual IEnumerator GotBusted()
    {
        if (globalState.trafficDir.evadingCop)
        {
            yield break;
        }
        this.FinishWheelie();
        this.globalState.trafficDir.GotBusted();
        this.busted = true;
        this.StartCoroutine_Auto(PlayerDeath(null, true));
        this.StartCoroutine_Auto(PullOverDelay());
        this.cameraFollowStrength = 0.3f;
        yield return new WaitForSeconds(0.2f);
        if (this.bustedSound != null)
        {
            this.audioSource.PlayOneShot(this.bustedSound);
        }
    }

    /// <summary>
    /// Four seconds after the bust it submits the score and starts the 2 s pull-over slide. Six
    /// seconds after that it saves stats, which the busted state allows while still alive.
    /// </summary>
    public virtual IEnumerator PullOverDelay()
    {
        yield return new WaitForSeconds(4f);
        this.globalScoreHandler.StartCoroutine_Auto(this.globalScoreHandler.SubmitScore(this.iscore, (int) this.playTime, UnityBuiltins.parseInt(this.longestWheelieDur), this.hiScore, false));
        this.pullOver = true;
        this.pullOverStartTime = Time.time;
        this.pullOverStartPos = this._transform.position.x;
        yield return new WaitForSeconds(6f);
        CommitLocalStatsToPlayerPrefs();
    }

    /// <summary>
    /// Common end of a run, ignored once the rider is dead. It stops combos, UI and effects. A
    /// crash also swaps the animated rider for a thrown ragdoll and frees the bike to physics; a
    /// bust hands off to bikeState instead.
    /// </summary>
    public virtual IEnumerator PlayerDeath(GameObject other, bool bustedDeath)
    {
        if (!this.isAlive)
        {
            yield break;
        }
        this.globalState.guiInteraction.enableTouchRegionHack = false;
        if (this.warningIcon != null)
            this.warningIcon.DisableLaneWarnings(true);
        this.StartCoroutine_Auto(this.FinalizeGame());
        this.crashTime = Time.time;
        this.wheelie = false;
        this.curWheelieCombo = 0;
        this.curJumpCombo = 0;
        this.curSlalomCombo = 0;
        this.curConeCombo = 0;
        this.curGiftCombo = 0;
        this.inGameScoreObj.active = false;
        this.pauseButton.SetActiveRecursively(false);
        this.bonusText.gameObject.active = false;
        this.kudosText.gameObject.active = false;
        this.DisableNailWarnings();
        this.SuspensionCrunch(false);
        this.StopConstantShake();
        this.gageObject.SetActiveRecursively(false);
        this.shockIcon.gameObject.SetActiveRecursively(false);
        if (!bustedDeath)
        {
            this.isAlive = false;
            if (!(AudioListener.volume <= 0f))
            {
                iPhoneUtils.Vibrate();
            }
            this.countDownObject.StopCountdown();
            if (!(this.jumpingCharacterType == JumpingCharacterType.Krypton && this.nailDeath))
            {
                this.audioSource.PlayOneShot(this.crashsnd);
            }
            // Uses a finer physics step for the crash. SpawnPlayer restores 0.05.
            Time.fixedDeltaTime = 0.033f;
            Time.maximumDeltaTime = 0.067f;
            this.sidewallCollisionLeft.gameObject.active = true;
            this.sidewallCollisionRight.gameObject.active = true;
            this.roadCollision.active = true;
            this.SetBikeFX(BikeFXState.Off, BikeFXState.Off, BikeFXState.Off);
            Transform oldRider = this.animatedRider.transform;
            this.animatedRider.SetActiveRecursively(false);
            // The ragdoll spawns at the rider's spot and copies the animated rider's pose through
            // its Bip001 bone tree, so the throw starts from the current posture.
            this.ragdollInstance = UnityEngine.Object.Instantiate(this.ragdollRider, this.riderReference.position, this.riderReference.rotation) as GameObject;
            this.ragdollInstance.SetActiveRecursively(true);
            Transform bip001 = this.ragdollInstance.transform.Find("Bip001");
            if (bip001 != null)
                GarletecUtils.CopyTransformHeirarchy(oldRider, bip001);

            if (!this.inJump)
            {
                this.highResBike.SetActiveRecursively(true);
            }

            if ((bool)this.shadowPlane)
            {
                UnityEngine.Object.Destroy(this.shadowPlane.gameObject);
            }
            if ((bool)this.animatedBikeModel && this.jumpUpdate)
            {
                this.highResBike.transform.localPosition = this.animatedBikeModel.transform.localPosition;
            }
            riderCollision ragdollCollision = (riderCollision) this.ragdollInstance.GetComponentInChildren(typeof(riderCollision));
            // Throws the ragdoll away from the road center: sideways by 2.5 to 5 times the negated
            // x, upward by twice the speed capped at 150 (speed 50 gives 100), and back by 9.
            float xDir = -this._transform.position.x * UnityEngine.Random.Range(2.5f, 5f);
            float upForce = MathS.Clamp(this.playerSpeed * 2f, 0f, 150f);
            ragdollCollision.rigidbody.AddForce(new Vector3(xDir, upForce, -9f), ForceMode.Impulse);
            float[] torqueParams = new float[3];
            int i = 0;
            while (i < 3)
            {
                // Each torque value gets an extra 10 in its own direction, so a spin stays strong
                // even at low speed. Only an exact 0 stays 0.
                torqueParams[i] = UnityEngine.Random.Range(-this.playerSpeed * 0.15f, this.playerSpeed * 0.15f);
                if (torqueParams[i] < 0f)
                {
                    torqueParams[i] = torqueParams[i] - 10f;
                }
                else if (torqueParams[i] > 0f)
                {
                    torqueParams[i] = torqueParams[i] + 10f;
                }
                i = i + 1;
            }
            ragdollCollision.rigidbody.AddTorque(new Vector3(torqueParams[0], torqueParams[1], 0f), ForceMode.Impulse);
            // Detaches the ragdoll from its parent while keeping its world position and rotation.
            Transform ragdollTransform = this.ragdollInstance.transform;
            Vector3 riderPos = ragdollTransform.position;
            Quaternion riderQuat = ragdollTransform.rotation;
            ragdollTransform.parent = null;
            ragdollTransform.position = riderPos;
            ragdollTransform.rotation = riderQuat;
            Physics.gravity = new Vector3(0f, -14f, 0f);
            this.CameraShake(new Vector3(this.playerSpeed * 0.005f, this.playerSpeed * 0.005f, this.playerSpeed * 0.005f), new Vector3(0f, 0f, this.playerSpeed * 0.07f), 1f);
            if ((bool)this.ragdollInstance.animation)
            {
                this.ragdollInstance.animation.Stop();
            }
            this.bikeState.OnCrashed();
            this._rigidbody.isKinematic = false;
            this.TurnAllTriggersSolid();
            // Time nearly stops for one frame as an impact pause.
            this.StartCoroutine_Auto(this.OneFramePause());
            // Crash timeline: 0.1 s delay, a 0.1 s crash-force window, then bike friction from 0.6
            // s on.
            yield return new WaitForSeconds(0.1f);
            this.crashForce = true;
            yield return new WaitForSeconds(0.1f);
            this.crashForce = false;
            yield return new WaitForSeconds(0.4f);
            this.bikeFriction = true;
        }
        else
        {
            this.bikeState.OnBusted();
        }
    }

    /// <summary>
    /// Saves the finished run's stats (skipped if already saved), then rebuilds the world under a
    /// near-zero time scale for two frames so nothing simulates halfway. SpawnPlayer must run
    /// before Restart, since it loads bikeSettings.
    /// </summary>
    public virtual IEnumerator RestartGame()
    {
        this.achievementUI.ReportCompletedAchievements();
        this.CommitLocalStatsToPlayerPrefs();
        Time.timeScale = 1e-05f;
        yield return null;
        this.countDownObject.StartCountdown(true);
        this.SpawnPlayer();
        this.Restart();
        this.globalState.roadDir.Restart();
        this.diffProg.Restart();
        if (this.coneHandler != null)
        {
            this.coneHandler.Restart();
        }
        this.globalState.Restart();
        if (this.copLights != null)
        {
            this.copLights.Restart();
        }
        if (this.warningIcon != null)
        {
            this.warningIcon.Restart();
        }
        this.nailWarningLeft.fltTireAudio.Restart();
        if ((bool)this.shockIcon)
        {
            if (this.shockIcon.gameObject.active)
            {
                this.shockIcon.Restart();
            }
        }
        Resources.UnloadUnusedAssets();
        GC.Collect();
        yield return null;
        Time.timeScale = 1f;
    }

    public virtual IEnumerator ContinueScreen()
    {
        globalState.trafficDir.ClearAllCarsFromHighway();
        yield return new WaitForSeconds(2f);
        continueUI.SetActiveRecursively(true);
        yield return new WaitForSeconds(1f);
        StartCoroutine(GarletecUtils.Wiggle(continueText));
        yield return new WaitForSeconds(3f);
        continueUI.SetActiveRecursively(false);
        SpawnPlayer();
    }

    /// <summary>
    /// Inserts the score into a 10-row local table stored as PlayerName1 to PlayerName10 and Score1
    /// to Score10. Missing rows read as -1, so any score of 0 or more can take them.
    /// </summary>
    public virtual void CommitLocalScore(int score)
    {
        LocalScore[] localScores = new LocalScore[10];
        LocalScore[] tempScores = new LocalScore[10];
        int i;
        for (i = 0; i < 10; i = i + 1)
        {
            int rank = i + 1;
            localScores[i] = new LocalScore();
            localScores[i].playerName = PlayerPrefs.GetString("PlayerName" + rank, NameField.GetDefaultNameChange());
            localScores[i].score = PlayerPrefs.GetInt("Score" + rank, -1);
            tempScores[i] = new LocalScore();
        }
        // The score goes into the first row it strictly beats; an equal score ranks below. For
        // example, in 900, 800, 700, a score of 850 takes row 2 and 800 moves to row 3. If nothing
        // is beaten, i ends at 10 and nothing shifts.
        for (i = 0; i < 10; i = i + 1)
        {
            if (score > localScores[i].score)
            {
                tempScores[i].score = score;
                tempScores[i].playerName = PlayerPrefs.GetString("Player Name", NameField.GetDefaultNameChange());
                this.lastLocalIndex = i;
                break;
            }
            tempScores[i] = localScores[i];
        }
        // Rows below the insertion shift down one place, and the old tenth row is dropped.
        for (int j = i + 1; j < 10; j = j + 1)
        {
            tempScores[j] = localScores[j - 1];
        }
        for (i = 0; i < 10; i = i + 1)
        {
            int rank = i + 1;
            PlayerPrefs.SetString("PlayerName" + rank, tempScores[i].playerName);
            PlayerPrefs.SetInt("Score" + rank, tempScores[i].score);
        }
    }

    /// <summary>
    /// Applies a name change after the run: the global handler resubmits, and the local top-10 row
    /// written this run is renamed. It does nothing while alive.
    /// </summary>
    public virtual void NameChanged()
    {
        if (this.isAlive)
        {
            return;
        }
        if ((bool)this.globalScoreHandler)
        {
            this.globalScoreHandler.StartCoroutine_Auto(this.globalScoreHandler.ResubmitScore());
        }
        if (this.lastLocalIndex != -1 && this.didUpdateStats)
        {
            PlayerPrefs.SetString("PlayerName" + (this.lastLocalIndex + 1), PlayerPrefs.GetString("Player Name", NameField.GetDefaultNameChange()));
        }
    }

    /// <summary>
    /// Writes lifetime stats once per run (didUpdateStats), and only after death or a bust. The
    /// averages use integer division: a total score of 25000 over 4 games gives 6250.
    /// </summary>
    public virtual void CommitLocalStatsToPlayerPrefs()
    {
        if (this.didUpdateStats)
        {
            return;
        }
        if (this.isAlive && !this.busted)
        {
            return;
        }
        int gameTime = this.gameTime;
        float score = this.score;
        if (this.set5kPref)
        {
            PlayerPrefs.SetInt("ReceivedScoreAchievement5k", 1);
        }
        if (this.set10kPref)
        {
            PlayerPrefs.SetInt("ReceivedScoreAchievement10k", 1);
        }
        this.totalGamesPlayed = this.totalGamesPlayed + 1;
        PlayerPrefs.SetInt("TotalGamesPlayed", this.totalGamesPlayed);
        PlayerPrefs.SetInt("LastPlaytime", gameTime);
        this.totalPlaytime += gameTime;
        PlayerPrefs.SetInt("TotalPlaytime", (int)this.totalPlaytime);
        this.averagePlaytime = this.totalPlaytime / this.totalGamesPlayed;
        PlayerPrefs.SetInt("AveragePlaytime", (int)this.averagePlaytime);
        if (!(gameTime <= this.longestPlaytime))
        {
            this.longestPlaytime = gameTime;
            PlayerPrefs.SetInt("LongestPlaytime", gameTime);
        }
        this.totalScore = (int)(this.totalScore + score);
        PlayerPrefs.SetInt("TotalScore", this.totalScore);
        this.averageScore = this.totalScore / this.totalGamesPlayed;
        PlayerPrefs.SetInt("AverageScore", this.averageScore);
        PlayerPrefs.SetInt("LastScore", (int)score);
        PlayerPrefs.SetInt("High Score", this.hiScore);
        PlayerPrefs.SetFloat("LongestWheelie", this.longestWheelie);
        PlayerPrefs.SetInt("PlayerHasWheelied", this.playerHasWheelied);
        PlayerPrefs.SetInt("BestJump", this.bestJump);
        if (this.setNewHighScore || this.firstTimePlayingCurChar)
        {
            PlayerPrefs.SetInt("CharHighScore_" + this.bikeSettings.name, (int)this.score);
        }
        if (this.busted)
        {
            PlayerPrefs.SetInt("BustedByCops", this.bustedTotal + 1);
        }
        if (this.copLights.evadedCount > 0)
        {
            PlayerPrefs.SetInt("EvadedCops", this.evadedCopsTotal + this.copLights.evadedCount);
        }
        // A lower evade time is better. Restart loads the stored best with a default of 10000.
        if (!(this.copLights.fastestEvadeTime >= this.fastestEvadeTime))
        {
            PlayerPrefs.SetFloat("FastestEvadeTime", this.copLights.fastestEvadeTime);
        }
        if (this.totalGiftsThisCycle > 0)
        {
            PlayerPrefs.SetInt("TotalGifts", this.totalGifts + this.totalGiftsThisCycle);
        }
        this.copLights.ResetCopStats();
        PlayerPrefs.SetInt("CarsPassed", this.totalCarsPassed);
        // A run below a threshold breaks that chain, and the zero is saved.
        if (score < 10000f)
        {
            this.chain10k = 0;
        }
        PlayerPrefs.SetInt("Chain10K", this.chain10k);
        if (score < 15000f)
        {
            this.chain15k = 0;
        }
        PlayerPrefs.SetInt("Chain15K", this.chain15k);
        if (score < 20000f)
        {
            this.chain20k = 0;
        }
        PlayerPrefs.SetInt("Chain20K", this.chain20k);
        this.globalState.trafficDir.WritePlayerPrefs();
        CommitLocalScore((int)score);
        this.didUpdateStats = true;
    }

    /// <summary>
    /// Closes the run. It fixes the play time, raises the stored longest wheelie and starts score
    /// submission. A story finish then just plays music. Otherwise it shows the busted text for 3
    /// s, or waits 0.6 s, before the end UI and the cash count.
    /// </summary>
    public virtual IEnumerator FinalizeGame()
    {
        this.gameEndTime = (int)Time.time;
        this.gameTime = this.gameEndTime - this.gameStartTime;
        if (!(this.longestWheelieDur <= this.longestWheelie))
        {
            this.longestWheelie = this.longestWheelieDur;
        }
        this.StartCoroutine_Auto(SubmitScoreAndAchievements());
        if (this.curGameMode == 1 && this.endingLevel)
        {
            this.audioSource.clip = this.levelPassedSound;
            this.audioSource.loop = true;
            this.audioSource.volume = 1f;
            this.audioSource.Play();
            yield break;
        }
        if (this.busted)
        {
            this.bustedText.active = true;
            yield return new WaitForSeconds(3f);
            this.bustedText.active = false;
        }
        else
        {
            yield return new WaitForSeconds(0.6f);
        }
        this.endGameUI.SetActiveRecursively(true);
        this.audioSource.PlayOneShot(this.gameOverSound);
        this.StartCoroutine_Auto(DoCashCountUp());
    }

    /// <summary>
    /// Any trigger contact kills a living, non-busted rider, except the three tags that mark
    /// pass-through triggers.
    /// </summary>
    public virtual void OnTriggerEnter(Collider other)
    {
        if (this.busted)
        {
            return;
        }
        if (!this.isAlive)
        {
            return;
        }
        if (other.gameObject.tag == "JumpTrigger")
        {
            return;
        }
        if (other.gameObject.tag == "GiftTrigger")
        {
            return;
        }
        if (other.gameObject.tag == "IgnoreCollision")
        {
            return;
        }
        this.StartCoroutine_Auto(this.PlayerDeath(other.gameObject, false));
    }

    public virtual void JumpedSemi()
    {
        if (this.jumpingCharacterType == JumpingCharacterType.Megan)
        {
            this.meganSemisJumped = this.meganSemisJumped + 1;
            if (this.meganSemisJumped == 20)
            {
                this.achievementUI.ShowAchievement("MeganJump20Semis");
            }
        }
    }

    /// <summary>
    /// Picks the jump and landing animations. Megan riders trick based on the shock charge and the
    /// distance since the ramp or last wheelie: under 3 gives a backflip (100), up to 10 a Superman
    /// (75, only as a mid-air switch), and under 14 a whip (50, only at takeoff). A charge below
    /// 0.6, or a held crunch, gives a plain jump.
    /// </summary>
    public virtual void PlayJumpAnimation(bool transition, float distFromRamp)
    {
        if (this.jumpingCharacterType == JumpingCharacterType.Megan)
        {
            if (this.suspensionCrunching || this.shockIcon.percent < 0.6f)
            {
                this.curJumpAnim = "Jumping";
                this.curLandAnim = "Landing";
            }
            else if (distFromRamp < 3f)
            {
                this.shockIcon.StartCoroutine_Auto(this.shockIcon.SpringUp());
                this.shockIcon.SetPercent(0f, false);
                this.AddScoreEx(100, this.jumpBonusPosition, new Vector3(0f, 1f, 0f), BonusType.JumpTrick, "Backflip ");
                this.curJumpAnim = "JumpingBackflip";
                this.curLandAnim = "LandingBackflip";
                this.StartCoroutine_Auto(this.BounceZoom(-3f, 0.8f));
                this.bikeState.StartCoroutine_Auto(this.bikeState.PlayVoiceDialog(VocalSampleType.Jump));
                this.inBackflip = true;
            }
            else if (distFromRamp <= 10f && transition)
            {
                this.shockIcon.StartCoroutine_Auto(this.shockIcon.SpringUp());
                this.shockIcon.SetPercent(0f, false);
                this.AddScoreEx(75, this.jumpBonusPosition, new Vector3(0f, 1f, 0f), BonusType.JumpTrick, "Superman ");
                this.curJumpAnim = "JumpingSuperman";
                this.curLandAnim = "LandingSuperman";
                this.StartCoroutine_Auto(this.BounceZoom(-2.5f, 0.8f));
                this.bikeState.StartCoroutine_Auto(this.bikeState.PlayVoiceDialog(VocalSampleType.Jump));
            }
            else if (distFromRamp < 14f && !transition)
            {
                this.shockIcon.StartCoroutine_Auto(this.shockIcon.SpringUp());
                this.shockIcon.SetPercent(0f, false);
                this.AddScoreEx(50, this.jumpBonusPosition, new Vector3(0f, 1f, 0f), BonusType.JumpTrick, "Whip ");
                // The whip goes right when the bike is left of center (x < 0), and left otherwise.
                if (this._transform.position.x < 0f)
                {
                    this.curJumpAnim = "JumpingWhipRight";
                    this.curLandAnim = "LandingWhipRight";
                }
                else
                {
                    this.curJumpAnim = "JumpingWhipLeft";
                    this.curLandAnim = "LandingWhipLeft";
                }
                this.StartCoroutine_Auto(this.BounceZoom(-2f, 0.8f));
            }
            else
            {
                this.StartCoroutine_Auto(this.BounceZoom(-1.5f, 0.8f));
                if (transition)
                {
                    // A mid-air switch that earns no trick keeps the plain animation already
                    // playing.
                    return;
                }
                this.curJumpAnim = "Jumping";
                this.curLandAnim = "Landing";
            }
        }
        else
        {
            this.curJumpAnim = "Jumping";
            this.curLandAnim = "Landing";
        }
        float time = 0f;
        // A mid-air switch copies the Jumping animation's time, so the trick continues from the
        // same moment of the jump.
        if (transition)
        {
            time = this.animatedBikeAnimation["Jumping"].time;
        }
        this.animatedBikeAnimation.Play(this.curJumpAnim);
        this.riderAnimations.Play(this.curJumpAnim);
        if (transition)
        {
            this.animatedBikeAnimation[this.curJumpAnim].time = time;
            this.riderAnimations[this.curJumpAnim].time = time;
        }
    }

    /// <summary>
    /// Starts a ramp jump if the rider can jump. It ends any wheelie, swaps the high-res bike for
    /// the animated one and chooses the trick. FinishWheelie runs first, so a wheelie still held at
    /// the ramp makes the distance 0 and can give a backflip.
    /// </summary>
    public virtual void StartJump()
    {
        if (!this.canJump)
        {
            return;
        }
        this.inJump = true;
        this.curJumpScore = 0f;
        this.riderAnimations.Stop();
        this.animatedBikeAnimation.Stop();
        this.FinishWheelie();
        this.bikeState.OnJump();
        this.highResBike.SetActiveRecursively(false);
        this.animatedBikeModel.SetActiveRecursively(true);
        this.jumpUpdate = true;
        this.landing = false;
        this.jumpStartDistance = this.distanceTraveled;
        this.PlayJumpAnimation(false, this.distanceTraveled - this.wheelieEndDist);
    }

    /// <summary>
    /// Sets a shake that continues until StopConstantShake. The magnitudes let CameraLogic skip
    /// zero ranges.
    /// </summary>
    public virtual void SetConstantShake(Vector3 positionRange, Vector3 angleRange)
    {
        this.constantShake.posMagnitude = positionRange.magnitude;
        this.constantShake.angleMagnitude = angleRange.magnitude;
        this.constantShake.positionRange = positionRange;
        this.constantShake.angleRange = angleRange;
    }

    public virtual void StopConstantShake()
    {
        this.constantShake.posMagnitude = (this.constantShake.angleMagnitude = 0f);
        this.constantShake.positionRange = (this.constantShake.angleRange = Vector3.zero);
    }

    public virtual void CameraShake(Vector3 positionRange, Vector3 angleRange, float duration)
    {
        CameraShakeParams @params = new CameraShakeParams();
        @params.posMagnitude = positionRange.magnitude;
        @params.angleMagnitude = angleRange.magnitude;
        @params.positionRange = positionRange;
        @params.angleRange = angleRange;
        @params.duration = duration;
        this.CameraShake(@params);
    }

    /// <summary>
    /// Replaces a running timed shake only if the new ranges are at least as large as the current
    /// offset. The squared current offset must exceed both new squared ranges for the new shake to
    /// be dropped. For example, an offset of 0.02 against a positionRange of (0.1, 0.1, 0), also
    /// 0.02, is replaced.
    /// </summary>
    public virtual void CameraShake(CameraShakeParams @params)
    {
        if (!(Time.time >= this.shake.endTime))
        {
            float curShakeSqrMagnitude = MathS.Max(this.shake.posOffset.sqrMagnitude, this.shake.angleOffset.sqrMagnitude);
            if (curShakeSqrMagnitude > @params.positionRange.sqrMagnitude && curShakeSqrMagnitude > @params.angleRange.sqrMagnitude)
            {
                return;
            }
        }
        @params.posMagnitude = @params.positionRange.magnitude;
        @params.angleMagnitude = @params.angleRange.magnitude;
        this.shake.@params = @params;
        this.shake.startTime = Time.time;
        this.shake.endTime = Time.time + @params.duration;
    }

    /// <summary>
    /// Starts a zoom from the current value, so retargeting mid-zoom stays smooth. It does nothing
    /// for bikes without zoom effects.
    /// </summary>
    public virtual void CameraZoom(float val, float duration)
    {
        if (!this.allowZoomFX)
        {
            return;
        }
        this.zoom.startTime = Time.time;
        this.zoom.endTime = Time.time + duration;
        this.zoom.duration = duration;
        this.zoom.startValue = this.curZoomValue;
        this.zoom.endValue = val;
    }

    /// <summary>
    /// Shows the animated rider and the high-res bike. With the flag set, the bike's children are
    /// activated too. Lean layers are re-enabled, and the rider returns to Driving.
    /// </summary>
    public virtual void EnableAnimatedRider(bool activateRecursively)
    {
        this.animatedRider.SetActiveRecursively(true);
        if (activateRecursively)
        {
            this.highResBike.SetActiveRecursively(true);
        }
        else
        {
            this.highResBike.active = true;
        }
        if (this.hasLeanAnimations)
        {
            this.leanLeft.enabled = true;
            this.leanRight.enabled = true;
        }
        this.riderAnimations.Play("Driving");
    }

    /// <summary>
    /// Loads the selected character's settings into the tuning fields and rebuilds the bike and
    /// rider objects. If no settings exist it returns early and leaves everything as it was.
    /// </summary>
    public virtual void ApplyBikeSettings()
    {
        this.bikeSettings = BikeSettings.GetBikeSettings();
        if (this.bikeSettings == null)
            return;
        this.newHighScore = new AchievementDesc();
        Material material = this.charSelectScreenPrefab.iconSelector.GetCurrentIconMaterial();
        this.newHighScore.achievementTitle = "New Hero High Score";
        this.newHighScore.achievementText = this.bikeSettings.charName;
        this.newHighScore.achievementIcon = (Texture2D)material.mainTexture;
        this.usesAnimatedBike = this.bikeSettings.animatedBikeModel != null;
        this.hasHornCapability = this.bikeSettings.storyModeSettings.hasHornCapability;
        this.hornHonkSound = this.bikeSettings.storyModeSettings.hornHonkSound;
        this.hasTrickAnimations = this.bikeSettings.storyModeSettings.riderUsesWheelieAnimations;
        if (this.curGameMode == 1)
        {
            this.curMaxLevel = PlayerPrefs.GetInt("CurrentMaxLevel" + this.bikeSettings.bikeModel.name, 1);
        }
        this.canJump = this.bikeSettings.storyModeSettings.canJump;
        if (this.canJump)
        {
            this.jumpingCharacterType = this.bikeSettings.storyModeSettings.jumpingCharacterType;
            this.jumpSensitivity = this.bikeSettings.storyModeSettings.jumpSensitivity;
        }
        else
            this.jumpingCharacterType = JumpingCharacterType.None;
        // Low sensitivity lowers base steering from 40 to 25 and scales the wheelie sensitivities
        // by 0.8.
        this.sensitivity = !this.lowSensitivity ? 40f : 25f;
        float sensitivityScale = !this.lowSensitivity ? 1f : 0.8f;
        this.hasWheelieCapability = this.bikeSettings.hasWheelieCapability;
        float wheelieSensitivity = this.bikeSettings.wheelieSensitivity * sensitivityScale;
        this.wheelieSensitivity = wheelieSensitivity;
        this.curWheelieSensitivity = wheelieSensitivity;
        this.wheelieMaxSensitivity = this.bikeSettings.wheelieMaxSensitivity * sensitivityScale;
        this.wheelieStability = this.bikeSettings.wheelieStability;
        this.wheelieMaxStability = this.bikeSettings.wheelieMaxStability;
        this.wheelieChangeOverTime = this.bikeSettings.wheelieChangeOverTime;
        this.wheelieChangeDuration = this.bikeSettings.wheelieChangeDuration;
        this.maxAccelTarget = this.bikeSettings.maxAccelTarget;
        this.doWheelieEaseInOut = this.bikeSettings.doWheelieEaseInOut;
        this.wheeliePitch = this.bikeSettings.wheeliePitch;
        this.cachedWheeliePitchTime = this.bikeSettings.wheelieLoopSound.length;
        this.GetCurrentWheelieBalanceCycleTime();
        this.wheelieBlipTime = this.bikeSettings.wheelieBlipDelay;
        this.useBalanceCycle = this.bikeSettings.useWheelieBalanceCycle;
        this.giveWheelieBonus = this.bikeSettings.giveWheelieBonus;
        this.wheelieBonusIncrement = this.bikeSettings.wheelieBonusIncrement;
        this.wheelieBonusMaxCombo = this.bikeSettings.wheelieBonusMaxCombo;
        this.doWheelieAchievements = this.bikeSettings.doWheelieAchievements;
        this.allowZoomFX = this.bikeSettings.allowZoomFX;
        this.cameraShakeOnWheelie = this.bikeSettings.cameraShakeOnWheelie;
        this.cameraShakeOnWheelieParams = this.bikeSettings.cameraShakeOnWheelieParams;
        this.constantShakeOnWheelie = this.bikeSettings.constantShakeOnWheelie;
        this.constantShakeOnWheelieParams = this.bikeSettings.constantShakeOnWheelieParams;
        this.cameraZoomOnWheelie = this.bikeSettings.cameraZoomOnWheelie;
        this.cameraZoomOnWheelieValue = this.bikeSettings.cameraZoomOnWheelieValue;
        this.cameraZoomOnWheelieDuration = this.bikeSettings.cameraZoomOnWheelieDuration;
        this.startOfGameAccel = this.bikeSettings.startOfGameAcceleration;
        this.wheelieAccel = this.bikeSettings.wheelieAcceleration;
        this.decel = this.bikeSettings.wheelieDeceleration;
        this.accel = this.bikeSettings.tunnelAcceleration;
        this.wheelieSpeed = this.bikeSettings.wheelieSpeed;
        this.wheelieIsUnstable = this.bikeSettings.wheelieIsUnstable;
        this.useWheelieSpeedGage = this.bikeSettings.useWheelieSpeedGage;
        this.usesBurst = this.bikeSettings.usesBurst;
        this.burstDuration = this.bikeSettings.burstDuration;
        this.burstCanEndEarly = this.bikeSettings.burstCanEndEarly;
        this.wheelieCooldownDuration = this.bikeSettings.wheelieCooldownDuration;
        this.hasBrakes = this.bikeSettings.hasBrakes;
        this.canOverheat = this.bikeSettings.canOverheat;
        this.overheatRecoveryDuration = this.bikeSettings.overheatRecoveryDuration;
        this.overheatSpeed = this.bikeSettings.overheatSpeed;
        this.overheatCooldownSpeed = this.bikeSettings.overheatCooldownSpeed;
        this.overheatCooldownWaitDuration = this.bikeSettings.overheatCooldownWaitDuration;
        this.hasThrottleAnimation = this.bikeSettings.hasThrottleAnimation;
        // Bikes with a gage (brakes, burst or speed gage) show and style it, and get no wheelie
        // combo bonus.
        if (this.hasBrakes || this.usesBurst || this.useWheelieSpeedGage)
        {
            if (this.gageObject != null)
            {
                this.gageObject.SetActiveRecursively(true);
                this.gage.burstStyle = this.usesBurst;
                this.gage.downColor = this.bikeSettings.guageDownColor;
                this.gage.upColor = this.bikeSettings.guageUpColor;
                if (this.bikeSettings.guageMaterial != null)
                    this.gage.renderer.material = this.bikeSettings.guageMaterial;
                this.gage.Restart();
            }
            this.giveWheelieBonus = false;
        }
        else if (this.gageObject != null)
            this.gageObject.SetActiveRecursively(false);
        if (this.jumpingCharacterType == JumpingCharacterType.Megan)
            this.shockIcon.gameObject.SetActiveRecursively(true);
        else
            this.shockIcon.gameObject.SetActiveRecursively(false);
        // Objects from a previous spawn are destroyed before new ones are created, so a respawn
        // does not duplicate them.
        if ((bool) this.highResBike)
            UnityEngine.Object.Destroy(this.highResBike);
        if ((bool) this.animatedBikeModel)
            UnityEngine.Object.Destroy(this.animatedBikeModel);
        this.highResBike = UnityEngine.Object.Instantiate(this.bikeSettings.bikeModel, this.bikeReference.position, this.bikeReference.rotation) as GameObject;
        if (this.usesAnimatedBike)
        {
            this.animatedBikeModel = UnityEngine.Object.Instantiate(this.bikeSettings.animatedBikeModel, this.bikeReference.position, this.bikeReference.rotation) as GameObject;
            this.animatedBikeAnimation = this.animatedBikeModel.GetComponent(typeof (Animation)) as Animation;
            this.animatedBikeModel.transform.parent = this._transform;
            this.animatedBikeModel.SetActiveRecursively(false);
        }
        else
        {
            this.animatedBikeModel = null;
            this.animatedBikeAnimation = null;
        }
        if (this.highResBike == null)
            UnityEngine.Debug.LogError("A high res bike must be specified on the bike settings");
        this.highResBike.transform.parent = this._transform;
        Collider bikeCollider = this.highResBike.GetComponentInChildren(typeof (Collider)) as Collider;
        if (bikeCollider != null)
        {
            this.playerFrontPos = bikeCollider.bounds.min.z;
            this.playerRearPos = bikeCollider.bounds.max.z;
        }
        if (this.bikeSettings.altBikeMaterial != null)
            this.highResBike.renderer.material = this.bikeSettings.altBikeMaterial;
        if (this.hasBrakes)
        {
            Transform brakeLightTransform = this.highResBike.transform.Find("BrakeLight");
            if ((bool) brakeLightTransform)
            {
                this.brakeLight = brakeLightTransform.gameObject;
                this.brakeLight.SetActiveRecursively(false);
            }
            else
                this.brakeLight = null;
            // Brake bikes earn 75% of the distance score.
            this.distancePointMultiplier = 0.75f;
        }
        else
        {
            this.brakeLight = null;
            this.distancePointMultiplier = 1f;
        }
        if ((bool) this.ragdollRider)
            UnityEngine.Object.Destroy(this.ragdollRider);
        if ((bool) this.animatedRider)
            UnityEngine.Object.Destroy(this.animatedRider);
        this.ragdollRider = UnityEngine.Object.Instantiate(this.bikeSettings.ragdollCharacter, this.riderReference.position, this.riderReference.rotation) as GameObject;
        this.animatedRider = UnityEngine.Object.Instantiate(this.bikeSettings.animatedCharacter, this.riderReference.position, this.riderReference.rotation) as GameObject;
        this.animatedRider.transform.parent = this._transform;
        this.animatedRider.transform.localScale = this.riderReference.localScale;
        (this.animatedRider.GetComponentInChildren(typeof (Renderer)) as Renderer).material = this.bikeSettings.characterMaterial;
        (this.ragdollRider.GetComponentInChildren(typeof (Renderer)) as Renderer).material = this.bikeSettings.characterMaterial;
        this.shadowPlane = (ShadowPlane) this.highResBike.GetComponentInChildren(typeof (ShadowPlane));
        this.ragdollRider.SetActiveRecursively(false);
        BikeFX bikeFx = this.highResBike.GetComponent(typeof (BikeFX)) as BikeFX;
        if ((bool) bikeFx)
        {
            this.normalExhaustEffect = bikeFx.exhaustNormal;
            this.wheelieExhaustEffect = bikeFx.exhaustWheelie;
            this.overheatEffect = bikeFx.overheatEffect;
        }
        else
        {
            this.overheatEffect = null;
            this.normalExhaustEffect = this.wheelieExhaustEffect = null;
        }
        // Without a BikeFX component, the first particle emitter under the bike serves as the
        // normal exhaust.
        if (!(bool) this.normalExhaustEffect)
            this.normalExhaustEffect = this.highResBike.GetComponentInChildren(typeof (ParticleEmitter)) as ParticleEmitter;
        this.crashForceMultiplierMin = this.bikeSettings.characterCrashForceMultiplierMin;
        this.crashForceMultiplierMax = this.bikeSettings.characterCrashForceMultiplierMax;
        if (this.ragdollRider == null || this.animatedRider == null)
            UnityEngine.Debug.LogError("A ragdoll character and animated character must be specified on the bike settings");
        this.riderAnimations = this.animatedRider.GetComponent(typeof (Animation)) as Animation;
        this.hasLeanAnimations = this.bikeSettings.usesLeanAnimations;
        this.leanAnimMaxAngle = this.bikeSettings.leanAnimMaxAngle;
        // Krypton riders use the Driving animation as a run cycle, synced to speed, and have no
        // tire screech.
        if (this.jumpingCharacterType == JumpingCharacterType.Krypton)
        {
            this.kryptonRun = this.riderAnimations["Driving"];
            this.syncAnimationToPlayerSpeed = true;
            this.tal.noScreechSound = true;
        }
        else
        {
            this.kryptonRun = null;
            this.syncAnimationToPlayerSpeed = false;
            this.tal.noScreechSound = false;
        }
        // The lean animations are frozen additive layers at full weight. LeanLogic sets their
        // normalized time each frame to pose the lean.
        if (this.hasLeanAnimations)
        {
            this.leanLeft = this.riderAnimations["LeanLeft"];
            this.leanRight = this.riderAnimations["LeanRight"];
            this.leanLeft.blendMode = AnimationBlendMode.Additive;
            this.leanRight.blendMode = AnimationBlendMode.Additive;
            this.leanLeft.wrapMode = WrapMode.ClampForever;
            this.leanRight.wrapMode = WrapMode.ClampForever;
            this.leanLeft.weight = 1f;
            this.leanRight.weight = 1f;
            this.leanLeft.normalizedSpeed = 0.0f;
            this.leanRight.normalizedSpeed = 0.0f;
            this.leanLeft.layer = 10;
            this.leanRight.layer = 10;
        }
        else
        {
            this.leanLeft = this.leanRight = null;
        }
    }

    /// <summary>
    /// Returns steering input. In touch mode it is the drag since the finger landed, as a fraction
    /// of screen width. When no steering finger is down, the last value drifts randomly. Otherwise
    /// it is accelerometer tilt less the calibration.
    /// </summary>
    public virtual float GetInputAcceleration(bool useCalibration)
    {
        float calibration = 0.0f;
        if (useCalibration)
            calibration = this.calibration;
        float result = 0f;
        if (this.touchControls)
        {
            if (Input.touchCount >= 1 && Input.touches[0].fingerId != this.wheelieFingerId)
            {
                float x = Input.touches[0].position.x;
                // A new touch returns 0 on its first frame and records where it landed. Later
                // frames return the offset, so 160 px of drag on a 640 px screen gives 0.25.
                if (!this.wasTouching)
                {
                    this.wasTouching = true;
                    this.wasTouchingPos = x;
                    x = 0.0f;
                }
                else
                {
                    x -= this.wasTouchingPos;
                }
                x /= Screen.width;
                result = x;
                this.oldAccel = result;
            }
            else
            {
                if (this.wasTouching)
                {
                    this.wasTouching = false;
                    this.touchReleaseTime = Time.time;
                }
                // After release the value wanders from the last one. The jitter range grows 0.001
                // per second since release, up to ±0.05, and the result stays within ±1.
                float drift = (Time.time - this.touchReleaseTime) * 0.001f;
                float low = MathS.Clamp(-drift, -0.05f, 0.0f);
                float high = MathS.Clamp(drift, 0.0f, 0.05f);
                result = MathS.Clamp(this.oldAccel + UnityEngine.Random.Range(low, high), -1f, 1f);
                this.oldAccel = result;
            }
        }
        else
        {
            result = -Input.acceleration.y - calibration;
        }
        return result;
    }

    public virtual void SetCalibration()
    {
        this.calibration = this.GetInputAcceleration(false);
    }

    /// <summary>
    /// Repeatedly samples tilt as the new zero: for 1 s, then during a 3-2-1 countdown on screen.
    /// It uses real time, so it runs whatever the time scale. It then clears doCalibration, so it
    /// runs once per scene load.
    /// </summary>
    public virtual IEnumerator DoCalibrationCountdown()
    {
        this.pauseButton.SetActiveRecursively(false);
        float nextCountdownTime = Time.realtimeSinceStartup + 1f;
        while (Time.realtimeSinceStartup < nextCountdownTime)
        {
            SetCalibration();
            yield return null;
        }
        this.calibrationText.gameObject.active = true;
        int countdown = 3;
        while (countdown > 0)
        {
            this.calibrationText.text = string.Format("Resetting Tilt In {0}...", countdown);
            nextCountdownTime = Time.realtimeSinceStartup + 1f;
            while (Time.realtimeSinceStartup < nextCountdownTime)
            {
                this.SetCalibration();
                yield return null;
            }
            countdown = countdown - 1;
        }
        this.doCalibration = false;
        this.calibrationText.gameObject.active = false;
        this.pauseButton.SetActiveRecursively(true);
    }

    public virtual void ActivateBikeAndPlayerModel(bool activateRecursively)
    {
        this.EnableAnimatedRider(activateRecursively);
    }

    /// <summary>
    /// Puts the bike back at its start, reloads the bike settings and restores the per-life state,
    /// kinematic body, physics timestep and gravity. It starts auto-calibration when enabled, then
    /// marks the rider alive.
    /// </summary>
    public virtual void SpawnPlayer()
    {
        this._transform.position = this.initialPos;
        this._transform.rotation = this.initialRot;
        this.inJump = false;
        this.jumpUpdate = false;
        this.landing = false;
        this.wheelie = false;
        this.overheatStartCooldownTime = 0.0f;
        this.shoulderPassCount = 0;
        this.wheelieStart = Time.time;
        this.wheelieEndTime = Time.time;
        this.overheatPercent = 0;
        this.applyFriction = 0;
        this.lastCarPassSide = CarPassSide.None;
        // Read before ApplyBikeSettings, which uses it to pick the sensitivities.
        this.lowSensitivity = PlayerPrefs.GetInt("LowSensitivity", 0) != 0;
        this.audioSource.Stop();
        this.sidewallCollisionLeft.gameObject.active = false;
        this.sidewallCollisionRight.gameObject.active = false;
        this.tal = (turnAndLean) this.GetComponent(typeof (turnAndLean));
        this.ApplyBikeSettings();
        // The rigidbody is added once and kept kinematic until a crash.
        if (this._rigidbody == null)
            this._rigidbody = (Rigidbody) this.gameObject.AddComponent(typeof (Rigidbody));
        this._rigidbody.isKinematic = true;
        if ((bool) this.ragdollInstance)
            UnityEngine.Object.Destroy(this.ragdollInstance);
        this.ActivateBikeAndPlayerModel(false);
        this.SetBikeFX(BikeFXState.On, BikeFXState.Off, BikeFXState.Off);
        Time.fixedDeltaTime = 0.05f;
        Time.maximumDeltaTime = 0.1f;
        Physics.gravity = new Vector3(0.0f, -14f, 0.0f);
        this.playerSpeed = 0.0f;
        this.tal.Restart();
        this.bikeState.Restart();
        this.bonusText.Restart();
        this.kudosText.Restart();
        this.pauseButton.SetActiveRecursively(true);
        (this.pauseButton.GetComponent(typeof (PauseButton)) as PauseButton).Restart();
        // Auto-calibration also starts the countdown object with false.
        if (PlayerPrefs.GetInt("AutoCalibrate", 0) == 1 && this.doCalibration)
        {
            this.countDownObject.StartCountdown(false);
            this.StartCoroutine_Auto(this.DoCalibrationCountdown());
        }
        else
            this.calibrationText.gameObject.active = false;
        this.inGameScoreObj.active = true;
        this.isAlive = true;
        this.nailDeath = false;
        this.continueState = ContinueState.Countdown;
    }

    /// <summary>
    /// Freezes time for one frame, then restores the previous scale.
    /// </summary>
    public virtual IEnumerator OneFramePause()
    {
        float oldTimeScale = Time.timeScale;
        Time.timeScale = 0.0001f;
        yield return null;
        Time.timeScale = oldTimeScale;
    }

    /// <summary>
    /// Caches transforms and the road-edge x values the hazard checks use. It picks the end-game UI
    /// variant by enableCash and hides the end screens. The instant-death button is kept only when
    /// the stored player name equals one fixed value; otherwise it is destroyed.
    /// </summary>
    public virtual void Awake()
    {
        Screen.sleepTimeout = 0f;
        this.mainCamera = Camera.main;
        this._transform = this.transform;
        this.cameraTransform = this.globalState.cameraObject.transform;
        this.leftShoulderPos = this.leftShoulder.transform.position.x;
        this.rightShoulderPos = this.rightShoulder.transform.position.x;
        this.sidewallCollisionLeftX = this.sidewallCollisionLeft.bounds.min.x;
        this.sidewallCollisionRightX = this.sidewallCollisionRight.bounds.max.x;
        this.doCalibration = true;
        this.initialPos = this._transform.position;
        this.initialRot = this._transform.rotation;
        if ((bool) this.endGameUIWithCash)
        {
            this.endGameUIWithCash.SetActiveRecursively(false);
            if (this.enableCash)
                this.endGameUI = this.endGameUIWithCash;
        }
        if ((bool) this.endGameUINoCash)
        {
            this.endGameUINoCash.SetActiveRecursively(false);
            if (!this.enableCash)
                this.endGameUI = this.endGameUINoCash;
        }
        if (this.levelPassedUI != null)
            this.levelPassedUI.SetActiveRecursively(false);
        if (this.bustedText != null)
            this.bustedText.SetActiveRecursively(false);
        if (!(bool) this.instantDeathButton)
            return;
        if (PlayerPrefs.GetString("Player Name", string.Empty) == "TestRiderQa")
            this.instantDeathButton.active = true;
        else
            UnityEngine.Object.Destroy(this.instantDeathButton);
    }

    /// <summary>
    /// Shows each pooled text once with a clear color and tiny scale, one every 0.1 s, so every
    /// entry has rendered before it is used.
    /// </summary>
    public virtual IEnumerator TouchFloatingTextPool()
    {
        int i = 0;
        FloatingText3D[] pool = this.floatingTextPool;
        int length = pool.Length;
        while (i < length)
        {
            FloatingText3D pooledText = pool[i];
            pooledText.transform.position = Vector3.zero;
            pooledText.SetText("Cache", Vector3.zero, 0.1f, Color.clear, false, 1f, null, 1f, 0.0f);
            yield return new WaitForSeconds(0.1f);
            i = i + 1;
        }
    }

    /// <summary>
    /// Restart replaces globalScoreHandler at once. The old handler is kept here and destroyed 5 s
    /// later, which gives any coroutine it is running that long to finish.
    /// </summary>
    public virtual IEnumerator DelayedDestroyGlobalScoreHandler()
    {
        GlobalScoreHandler oldGlobalScoreHandler = globalScoreHandler;
        yield return new WaitForSeconds(5f);
        if (!(bool) oldGlobalScoreHandler)
        {
            yield break;
        }
        UnityEngine.Object.Destroy(oldGlobalScoreHandler.gameObject);
    }

    /// <summary>
    /// Resets per-run state: scores, combos, flags, camera effects, story level and award
    /// thresholds. It reloads the lifetime stats from PlayerPrefs and creates a new score handler.
    /// It reads bikeSettings, so SpawnPlayer must have run first.
    /// </summary>
    public virtual void Restart()
    {
        this.didUpdateStats = false;
        this.setTimeStamp = false;
        this.finishingWheelie = false;
        this.suspensionCrunching = false;
        this.cameraFollowStrength = 0.0f;
        this.cameraFollowVel = 0.0f;
        this.cameraFollowX = 0.0f;
        if ((bool) this.globalScoreHandler)
        {
            this.StartCoroutine_Auto(this.DelayedDestroyGlobalScoreHandler());
        }
        if (this.curGameMode == 1)
        {
            this.passedFinishline = false;
            this.curGameLevel = PlayerPrefs.GetInt("CurrentLevel", 0);
            this.curStoryLevel = this.bikeSettings.storyModeSettings.GetStoryLevel(this.curGameLevel);
            this.coneSoundSupression = 0.0f;
            this.audioSource.loop = false;
            this.audioSource.volume = 1f;
            this.setSpeed = true;
            this.endingLevel = false;
            if (BikeSettings.CheckCurrentStoryModeReferences(this.curGameLevel))
            {
                this.curAwardAmount = PlayerPrefs.GetInt("AwardsEarned" + this.bikeSettings.bikeModel + this.curGameLevel, 0);
                this.curAwardQualifyAmount1 = this.curStoryLevel.award1Value;
                this.curAwardQualifyAmount2 = this.curStoryLevel.award2Value;
                this.calculateBonusAmount = true;
            }
            else
                this.calculateBonusAmount = false;
        }
        this.helmetEquipped = false;
        this.helmetAmount = PlayerPrefs.GetInt("HCovNam", 0);
        // The helmet button is moved far off-screen and hidden at each restart.
        this.helmetButton.transform.position = new Vector3(1000f, 1000f, 1000f);
        this.helmetButton.SetActiveRecursively(false);
        this.charHighScore = PlayerPrefs.GetInt("CharHighScore_" + this.bikeSettings.name, 0);
        if (this.canJump)
        {
            if (this.jumpingCharacterType == JumpingCharacterType.Megan)
            {
                this.meganSemisJumped = PlayerPrefs.GetInt("MeganSemisJumped", 0);
                this.meganJumpTotal = PlayerPrefs.GetInt("MeganJumpTotal", 0);
            }
        }
        else
        {
            this.meganJumpTotal = 0;
            this.meganSemisJumped = 0;
        }
        this.roseAmount = 0;
        this.burgerAmount = 0;
        this.inBackflip = false;
        if (PlayerPrefs.GetInt("ReceivedScoreAchievement5k", 0) == 0 && PlayerPrefs.GetInt("PossibleScore5kAchievement", 0) == 1)
            this.possibleToMeet5kScoreAchievement = true;
        else
            this.possibleToMeet5kScoreAchievement = false;
        // These two flags are set outside this class; when they are, the multi-character score
        // achievements show at restart.
        if (CharIconSelector.give5kAchievement)
        {
            this.achievementUI.ShowAchievement("Score5kWith4Characters");
        }
        if (CharIconSelector.give10kAchievement)
        {
            this.achievementUI.ShowAchievement("Score10kWith6Characters");
        }
        this.set5kPref = false;
        this.set10kPref = false;
        if (PlayerPrefs.GetInt("ReceivedScoreAchievement10k", 0) == 0 && PlayerPrefs.GetInt("PossibleScore10kAchievement", 0) == 1)
            this.possibleToMeet10kScoreAchievement = true;
        else
            this.possibleToMeet10kScoreAchievement = false;
        if (this.bikeSettings.bikeModel.name == "CafeRacer")
            this.riderIsJohnny = true;
        else
            this.riderIsJohnny = false;
        this.totalGiftsThisCycle = 0;
        // A stored character best of 0 counts as this character's first run.
        if (this.charHighScore == 0)
            this.firstTimePlayingCurChar = true;
        else
            this.firstTimePlayingCurChar = false;
        this.setNewHighScore = false;
        this.gotGoodJump = false;
        this.pullOver = false;
        this.busted = false;
        // Each run gets its own score handler object; the previous one is destroyed later by
        // DelayedDestroyGlobalScoreHandler.
        this.globalScoreHandler = (GlobalScoreHandler) new GameObject("Score Handler").AddComponent(typeof(GlobalScoreHandler));
        this.gameStartTime = (int) Time.time;
        this.longestWheelie = PlayerPrefs.GetFloat("LongestWheelie", 0f);
        this.bestJump = PlayerPrefs.GetInt("BestJump", 0);
        this.totalCarsPassed = PlayerPrefs.GetInt("CarsPassed", 0);
        this.chain10k = PlayerPrefs.GetInt("Chain10K", 0);
        this.chain15k = PlayerPrefs.GetInt("Chain15K", 0);
        this.chain20k = PlayerPrefs.GetInt("Chain20K", 0);
        // Achievements for the saved car-pass total are shown again each restart. Every threshold
        // reached shows, so 1600 cars shows both Pass500 and Pass1500.
        if (this.totalCarsPassed >= 500)
            this.achievementUI.ShowAchievement("Pass500");
        if (this.totalCarsPassed >= 1500)
            this.achievementUI.ShowAchievement("Pass1500");
        if (this.totalCarsPassed >= 5000)
            this.achievementUI.ShowAchievement("Pass5000");
        if (this.totalCarsPassed >= 10000)
            this.achievementUI.ShowAchievement("Pass10000");
        if (this.totalCarsPassed >= 15000)
            this.achievementUI.ShowAchievement("Pass15000");
        if (this.totalCarsPassed >= 20000)
            this.achievementUI.ShowAchievement("Pass20000");
        if (this.totalCarsPassed >= 30000)
            this.achievementUI.ShowAchievement("Pass30000");
        if (this.totalCarsPassed >= 40000)
            this.achievementUI.ShowAchievement("Pass40000");
        if (this.totalCarsPassed >= 50000)
            this.achievementUI.ShowAchievement("Pass50000");
        if (Facebook.HasPostedToWall())
            this.achievementUI.ShowAchievement("Facebook");
        this.longestPlaytime = PlayerPrefs.GetInt("LongestPlaytime", 0);
        this.totalPlaytime = PlayerPrefs.GetInt("TotalPlaytime", 0);
        this.lastPlaytime = PlayerPrefs.GetInt("LastPlaytime", 0);
        this.averagePlaytime = PlayerPrefs.GetInt("AveragePlaytime", 0);
        this.totalGamesPlayed = PlayerPrefs.GetInt("TotalGamesPlayed", 0);
        this.averageScore = PlayerPrefs.GetInt("AverageScore", 0);
        this.totalScore = PlayerPrefs.GetInt("TotalScore", 0);
        this.hiScore = PlayerPrefs.GetInt("High Score", 0);
        this.evadedCopsTotal = PlayerPrefs.GetInt("EvadedCops", 0);
        this.bustedTotal = PlayerPrefs.GetInt("BustedByCops", 0);
        this.fastestEvadeTime = PlayerPrefs.GetFloat("FastestEvadeTime", 10000f);
        this.totalGifts = PlayerPrefs.GetInt("TotalGifts", 0);
        this.score = 0;
        this.longestWheelieDur = 0;
        this.distanceTraveled = 0.0f;
        this.scenarioDistanceTraveled = 0.0f;
        this.curJumpScore = 0.0f;
        this.jumpStartDistance = 0.0f;
        this.playTime = 0.0f;
        this.cash = 0;
        this.laneSplits = 0;
        this.achv_test = false;
        this.achv_p10000 = false;
        this.achv_p15000 = false;
        this.achv_p20000 = false;
        this.achv_p30000 = false;
        this.achv_flattire = false;
        this.carsPassed = 0;
        this.brokeSlalom = false;
        this.playerHasWheelied = PlayerPrefs.GetInt("PlayerHasWheelied", 0);
        this.continueUI.SetActiveRecursively(false);
        // A steering tip appears while the stored NumPlays is below 3; a missing key reads as 0.
        if (PlayerPrefs.GetInt("NumPlays") < 3)
            this.Kudos(0.5f, "Tilt to steer!");
        this.cameraTransform.localPosition = Vector3.zero;
        this.mainCamera.fov = this.camFov;
        this.shake = new CameraShakeState();
        this.zoom = new CameraZoomState();
        this.constantShake = new CameraShakeParams();
        this.curZoomValue = 0.0f;
        this.endGameUI.SetActiveRecursively(false);
        if ((bool) this.levelPassedUI)
            this.levelPassedUI.SetActiveRecursively(false);
    }

    /// <summary>
    /// One-time setup: builds a 20-entry floating-text pool under the camera, reads the game mode
    /// (0 means endless with distance scoring), saves the camera FOV and starts pool warm-up. It
    /// then spawns, resets and starts the countdown with an argument that depends on the mode.
    /// </summary>
    public virtual void Start()
    {
        this.floatingTextPool = new FloatingText3D[20];
        for (int i = 0; i < this.floatingTextPool.Length; i = i + 1)
        {
            FloatingText3D floatingText = UnityEngine.Object.Instantiate(this.floatingText) as FloatingText3D;
            this.floatingTextPool[i] = floatingText;
            floatingText.transform.parent = this.cameraTransform;
        }
        curGameMode = PlayerPrefs.GetInt("GameMode", 0);
        if (curGameMode == 0)
        {
            distanceBasedScore = true;
        }
        else
        {
            distanceBasedScore = false;
        }
        this.StartCoroutine_Auto(this.TouchFloatingTextPool());
        this.camFov = this.mainCamera.fov;
        this.canJump = false;
        this.SpawnPlayer();
        this.Restart();
        if (this.curGameMode == 0)
            this.countDownObject.StartCountdown(false);
        else
            this.countDownObject.StartCountdown(true);
    }

    public virtual void Main()
    {
    }
}

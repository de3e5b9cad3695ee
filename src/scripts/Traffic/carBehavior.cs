using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;


[Serializable]
public class carBehavior : MonoBehaviour
{
    [HideInInspector]
    public Transform _transform; //cached as _transform
    private AudioSource _audio;
    [HideInInspector]
    public Renderer _renderer; //cached as _renderer
    private Collider _collider;
    private Rigidbody _rigidbody;
    private GameObject _gameObject;
    [HideInInspector]
    public bool isAlive = true;
    [HideInInspector]
    public bool useAudio = true;
    public AudioSource passBySoundSource;
    public GlobalState globalState;
    public int points = 1;
    public GameObject leftIndicator;
    public GameObject rightIndicator;
    public float turnSignalWarningTime = 1;
    public float turnSignalSpeed = 3; //"Blinks" per second
    public float speed = 0; //current velocity
    public float spawnOffset = 0; //where this vehicle should be compared to the player
    public float myLanePosition = 0; //x position of the middle of the lane we're in. If we're in-between a change, it's where we were or are going.
    public int myLaneIndex = 0; //Index of the lane we're currently in. 0,1,2
    public float mySpeed = 0; //The preset speed that we're currently accelerating from (-) or to (+).
    private float offset = 0;
    [HideInInspector]
    public float spawnTime;
    public float driverInaccuracy = 0.1f; //How far off center the driver is prone to drive.
    public float swerveRate = 0.1f; //How rapidly this driver will tend to drift from being perfectly centered in the lane.
    public playerScript playerObject; //Only pass a reference to this object if it's the player's personal riding vehicle for the story mode. Used to check if we're behind the player.
    public trafficDirector trafficDir;
    public LayerMask layerMask = 1;
    public LayerMask playerLayer = 1024; //The player's layer, so it can check to see if the car is blocking the lane
    public float destroyZ = 30;
    public float carWidthRange = 3;
    public float slalomValue = 5;
    [HideInInspector]
    public bool slalomActive = false;
    public CarName carName;
    private float playerAwarenessDist;
    private float nextThinkTime;
    private float baseLaneChangeChance = 0.1f; //Chance per second to change lanes.
    private float baseTurnSignalWarningTime = 1;
    public float laneChangeChance = 0.1f; //Chance per second to change lanes.
    private float laneChangeStartTime;
    public float laneChangeDuration = 1.5f; //time in seconds to spend changing lanes.
    private int targetLane = -1;
    private float targetLanePos;
    private float targetSpeed;
    private float lastDistanceFromTarget;
    private AudioClip[] giftSounds;
    private bool givesGifts = false;
    private bool isOfferingGift = false;
    private bool giftPickedUp;
    private BikeSettings bikeSettings;
    private int curWindowGiftProbability;
    private difficultyProgression diffProgression;
    private bool playedPassBySound = false;
    private turnAndLean tal;
    private GameObject activeGiftL;
    private GameObject activeGiftR;
    private int gameMode;
    public bool usesCarColors = true;
    public Color[] carColors = {Color.white,new Color(0.1f,0.1f,0.1f),new Color(1.0f,0.2f,0.2f),new Color(0.2f,1.0f,0.2f),new Color(0.2f,0.2f,1.0f),new Color(1.0f,1.0f,0.0f),new Color(0.5f,0.5f,0.5f)};
    public AudioClip[] passBy;
    private bool gaveScore = false;
    private bool nearPlayer = false;
    private Collider[] myColliders;
    private Vector2 curCarWidthRange;
    private float renderBoundsExtents;
    private float jumpMultiplier = 1.0f;
    private Transform giftObjectL;
    private Transform giftObjectR;
    private bool checkForBurgers = false;
    private bool checkForRoses = false;
    private int giftPick;
    private bool checkToDisable = false;
    public ScenarioPrefabSettings scenarioPrefabSettings;
    private bool showingExclamation = false;
    public int collisionNum;

    public virtual void  Restart (){
        playedPassBySound = false;
        // Speed snaps to the lane preset with no easing when the car is reused.
        speed = targetSpeed = mySpeed;
        // The lane centre is taken from wherever the spawner placed the car.
        myLanePosition = _transform.position.x;
        spawnTime = Time.time;
        laneChangeChance = baseLaneChangeChance;
        turnSignalWarningTime = baseTurnSignalWarningTime;
        laneChangeStartTime = 0;
        targetLane = -1;
        isAlive = true;
        nearPlayer = false;
        gaveScore = false;
        giftPickedUp = false;
        isOfferingGift = false;
        playerAwarenessDist = 0;
        checkToDisable = false;
        
        // Colliders go back to triggers on every reuse.
        foreach (Collider col in myColliders) {
            col.isTrigger = true;
        }
        tal.Restart();
        // Lane changes happen twice as often in this mode. The base value is restored at the next
        // Restart.
        if(playerObject.wheelie && !playerObject.hasBrakes && diffProgression.survivalLevelSet == 1)
            laneChangeChance*=2;
        if(givesGifts) {
            curWindowGiftProbability = diffProgression.curWindowGiftProbability;
            GiveFlowers();
        }
        
        TurnOffBlinkers();
    }

    void OnEnable(){
        // The colour index comes from an integer range that excludes carColors.Length, so it
        // always falls within the array.
        if (_renderer && usesCarColors && carColors.Length > 0)
            _renderer.material.color = carColors[UnityEngine.Random.Range(0,carColors.Length)];
    }
    public virtual void  TurnOffBlinkers (){
        if (leftIndicator)
            leftIndicator.SetActive(false);
        if (rightIndicator)
            rightIndicator.SetActive(false);
    }

    void OnDisable(){
        if(nearPlayer) {
            nearPlayer = false;
            // This releases the occupancy count when the car is disabled while beside the player.
            // Otherwise the lane would stay marked occupied.
            globalState.playerLanesOccupied[myLaneIndex] = globalState.playerLanesOccupied[myLaneIndex] - 1;
        }
    }

    public virtual void  GiftPickedUp (Vector3 giftPosition , int points){
        giftPickedUp = true;
        playerObject.AddScore(points, giftPosition, new Vector3(0,1,0), BonusType.Gift);
        // Only gift index 0 counts toward the burger total.
        if(checkForBurgers && giftPick == 0) {
            playerObject.burgerAmount+=1;
            playerObject.CheckBurgerAchievement();
        }
        if(checkForRoses) {
            playerObject.roseAmount+=1;
            playerObject.CheckRoseAchievement();
        }
    }

    public virtual void  GiveFlowers (){
        // A gift is offered only when the roll passes and gift sounds are set.
        if (globalState.LessRandomRoll(RandomCategory.Gifts, curWindowGiftProbability) && giftSounds != null && giftSounds.Length != 0) {
            isOfferingGift = true;
            playerAwarenessDist = 20;
            float playerSideReference = playerObject._transform.position.x;
            //Whoever is closet to the players side of the road gets the object
            giftPick = UnityEngine.Random.Range(0,trafficDir.curGifts.Length);
            GiftType giftItem = trafficDir.curGifts[giftPick];
            // The gift goes on the side of the car that faces the player.
            if(playerSideReference > _transform.position.x) {
                if(giftObjectL)
                {
                    activeGiftL = giftItem.GetFreeGift(GiftSide.Left);
                    // When the pool has no free gift, the offer is cancelled.
                    if(activeGiftL == null)
                        { isOfferingGift = false; return; }
                    activeGiftL.SetActiveRecursively(true);
                    GiftPickup gp = activeGiftL.GetComponentInChildren(typeof(GiftPickup) ) as GiftPickup;
                    if(gp == null)
                        return;
                    gp.SetCarBehavior(this);
                    Transform offerxform = activeGiftL.transform;
                    offerxform.parent = giftObjectL;
                    offerxform.localPosition = Vector3.zero;
                    offerxform.localRotation = Quaternion.Euler(0,0,0);
                    offerxform.localScale = new Vector3(1,1,1);
                }
            } else {
                if(giftObjectR) {
                    activeGiftR = giftItem.GetFreeGift(GiftSide.Right);
                    if(activeGiftR == null)
                        { isOfferingGift = false; return; }
                    activeGiftR.SetActiveRecursively(true);
                    GiftPickup gp = activeGiftR.GetComponentInChildren(typeof(GiftPickup) ) as GiftPickup;
                    if(gp == null)
                        return;
                    gp.SetCarBehavior(this);                  
                    Transform offerxform = activeGiftR.transform;
                    offerxform.parent = giftObjectR;
                    offerxform.localPosition = Vector3.zero;
                    offerxform.localRotation = Quaternion.Euler(0,0,0);
                    offerxform.localScale = new Vector3(1,1,1);
                }
            }
            int giftSound = UnityEngine.Random.Range(0,giftSounds.Length);
            passBySoundSource.PlayOneShot(giftSounds[giftSound]);
        }
    }

    //This will turn off the object once it is far enough ahead of the player
    public virtual void  ClearCar ( float mySpeed  ){
        //Make the car act like we're in front of the player at a different speed
        //Player will clear us and our collider will activate
        targetSpeed = playerObject.playerSpeed + mySpeed;
        // Update later parks and disables the car once it passes z < -30.
        checkToDisable = true;
    }

    /// <summary>
    /// This runs every frame while the object is active. Direction 0 gives the car a target speed
    /// below the player's and disables it past z 10. Any other direction gives a target speed above
    /// the player's and disables it past z -40.
    /// </summary>
    public virtual IEnumerator  PartTraffic ( float mySpeed  , int direction  ){
        while(gameObject.activeInHierarchy) {
            if(direction == 0) {
                if(this.transform.position.z > 10)
            { //don't disable the object on slow moving traffic if it is in front of you
                    _gameObject.SetActiveRecursively(false);
            }
                //Speed to left is faster
                targetSpeed = playerObject.playerSpeed - mySpeed;
            } else {
                if(this.transform.position.z < -40)
            {  //don't disable the object on fast moving traffic if it is behind you
                    _gameObject.SetActiveRecursively(false);
            }
                //Speed to right slower
                targetSpeed = playerObject.playerSpeed + mySpeed;
            }
            yield return null;
        }
    }
    public virtual void  Update (){
        if (!isAlive)
            return;
        // This only takes effect after ClearCar has been called.
        if(checkToDisable)
            if(this.transform.position.z < -30)
        { //we are well ahead of the player so disable us
            checkToDisable = false;
            this.transform.position = new Vector3(1000,1000,1000);
            _gameObject.SetActiveRecursively(false);
        }
        //Move forward relative to the player
        _transform.position = _transform.position + new Vector3(0, 0, Time.deltaTime * (playerObject.playerSpeed - speed));

        //Bounding box we'll use for distance purposes
        var minz = _collider.bounds.min.z;
        var maxz = _collider.bounds.max.z;
        // When the car's far edge comes within playerAwarenessDist of the player's front, lane
        // changes stop until the next Restart. Cars offering gifts use 20, so they stop sooner.
        if (maxz > playerObject.playerFrontPos - playerAwarenessDist)
            laneChangeChance = 0;

        if(!nearPlayer && maxz > playerObject.playerFrontPos && minz < playerObject.playerRearPos) {
            laneChangeChance = 0;
        nearPlayer = true;
        // The nearPlayer flag makes this increment happen once per pass. Every increment must be
        // matched by one decrement, here on passing, in OnDisable, or when the car moves to
        // another lane.
        globalState.playerLanesOccupied[myLaneIndex] = globalState.playerLanesOccupied[myLaneIndex] + 1;
        }
        //Do we need to award points?
        if (minz > playerObject.playerRearPos && !gaveScore && playerObject.isAlive) {
            if(nearPlayer) {
                nearPlayer = false;
                globalState.playerLanesOccupied[myLaneIndex] = globalState.playerLanesOccupied[myLaneIndex] - 1;
            }
        if(isOfferingGift && !giftPickedUp) playerObject.ResetGiftBonus();
        if(playerObject.inJump) {
            var playerRearX = playerObject._transform.position.x;
            curCarWidthRange = new Vector2(_transform.position.x + carWidthRange/2,
                                            _transform.position.x - carWidthRange/2);
            // x holds the right edge and y holds the left edge. With carWidthRange 3 and the car
            // at x = 2, the player must be between 0.5 and 3.5 to count as jumping over.
            if(playerRearX <  curCarWidthRange.x && playerRearX >  curCarWidthRange.y) {
                print("JumpedCar");
                float distanceInAir = playerObject.distanceTraveled - playerObject.jumpStartDistance;
                // Air distance adds to the base points, and the cast truncates the total. With 1
                // point and 10.4 units in the air, the score is 11.
                float _pointsAdd = points + distanceInAir*jumpMultiplier;
                playerObject.AddScoreEx((int)_pointsAdd, playerObject.jumpBonusPosition, new Vector3(0,1,0), BonusType.Jump, "Car ");
                
                switch(carName){
                    case CarName.Semi:
                            playerObject.JumpedSemi();
                    break;
                }
            }
        } else {
            if (playerObject.wheelie && !slalomActive && playerObject.giveWheelieBonus)
                playerObject.AddScore(points, _renderer.bounds.center - new Vector3(0,0,_renderer.bounds.extents.z), new Vector3(0,1,0), BonusType.Wheelie);
            else
                playerObject.AddScore(points, _renderer.bounds.center - new Vector3(0,0,_renderer.bounds.extents.z), new Vector3(0,1,0), BonusType.Car);
            if (playerObject._transform.position.x > _transform.position.x){
                if (gameMode == 1 && slalomActive) {
                    playerObject.CheckSlalomObject(CarPassSide.Left, _renderer.bounds.center - new Vector3(0,0,_renderer.bounds.extents.z), slalomValue);
                }
                    // The last argument is true only for a car in lane 0 that has not started a
                    // lane change. Lane 2 on the right side works the same way.
                    playerObject.PassedCar(this, CarPassSide.Left, myLaneIndex == 0 && !(Time.time >= laneChangeStartTime && targetLane != -1)); //Was to the left
            } else {
                if (gameMode == 1 && slalomActive) {
                    playerObject.CheckSlalomObject(CarPassSide.Right, _renderer.bounds.center - new Vector3(0,0,_renderer.bounds.extents.z), slalomValue);
                }
                    playerObject.PassedCar(this, CarPassSide.Right, myLaneIndex == 2 && !(Time.time >= laneChangeStartTime && targetLane != -1)); //Was to the right
            }
        }
            gaveScore = true;
        }
        //Is it time to destroy us?
        if (_transform.position.z - _renderer.bounds.extents.z > destroyZ) {
        _gameObject.SetActiveRecursively(false);
        } else {
            // The pass-by sound plays once per life. It triggers past z -15 during a wheelie, and
            // past z -12 otherwise.
            if (passBy.Length > 0 && !playedPassBySound && useAudio){
            int selectedSound = UnityEngine.Random.Range(0,passBy.Length);
            if(playerObject.wheelie){
                if(this.transform.position.z > -15)
                    {
                passBySoundSource.PlayOneShot(passBy[selectedSound], 1f);
                playedPassBySound = true;
                    }
            }
            else if(this.transform.position.z > -12)
                {
                passBySoundSource.PlayOneShot(passBy[selectedSound],1f);
                playedPassBySound = true;
                }
            }
        //Move to where we want to be
        if (speed != targetSpeed)
            speed = MathS.LerpUnclamped(speed, targetSpeed, Time.deltaTime*8);
        //Are we indicating to move over?
        if (targetLane != -1) {
            //Use time to calculate indicator.
            var indicatorState = (Mathf.RoundToInt((Time.time - (laneChangeStartTime - turnSignalWarningTime)) * turnSignalSpeed) % 2);
            // The blink phase counts from when signalling began (laneChangeStartTime minus
            // turnSignalWarningTime) and flips on each rounded step of 1/turnSignalSpeed seconds.
            // With turnSignalSpeed 3, 0.5 s in gives round(1.5) = 2, which is even, so the light
            // is off.
            if (leftIndicator && targetLane < myLaneIndex){ //we're indicating left
                leftIndicator.SetActive(indicatorState == 1);
            } else if (rightIndicator && targetLane > myLaneIndex){ //we're indicating right
                rightIndicator.SetActive(indicatorState == 1);
            }

        } else {
            //Lights off
            if (leftIndicator)
                leftIndicator.SetActive(false);
            if (rightIndicator)
                rightIndicator.SetActive(false);
            //Are we thinking about changing lanes? (don't think if indicating)
            if(Time.time >= nextThinkTime) {
                
                int _targetLane = 0;
                float _targetLanePos = 0;
                //very simple AI for now.
                if (UnityEngine.Random.Range(0.001f,1f)<= laneChangeChance){
                    //Which lane are we going to?
                    if (myLaneIndex == 0 || myLaneIndex == 2){
                        _targetLane = 1;
                    } else if (UnityEngine.Random.Range(0,2) == 0){ //choose lane 0 or 2
                        _targetLane = 2;
                    } else {
                        _targetLane = 0;
                    }
                    _targetLane = Mathf.Clamp(_targetLane, 0, 2);
                    _targetLanePos = trafficDir.lanePositions[_targetLane];
            
                //Check to see if there's room to change there. If so, change.
                    if (CheckLane(_targetLanePos)) {
                    //Change
                        targetLane = _targetLane;
                        targetLanePos = _targetLanePos;
                        targetSpeed = trafficDir.laneSpeeds[targetLane];
                        myLanePosition = _transform.position.x;
                        // The start time is set in the future by turnSignalWarningTime. Until then
                        // the car only blinks, and the sideways move in the block below waits for
                        // it.
                        laneChangeStartTime = Time.time + turnSignalWarningTime;
                        // The car claims the lead slot of the target lane when the slot is empty,
                        // or when the car already there spawned earlier than this one.
                        carBehavior car = globalState.trafficDir.frontCars[targetLane];
                        if(car == null || car.spawnTime < spawnTime)
                            globalState.trafficDir.frontCars[targetLane] = this; //we are first in that lane
                    }
                }
                //next time to think is now +0.5s
                nextThinkTime = Time.time + 0.5f;
            }
        }
    
        // This runs only once the warning time has passed. The lane is checked again here because
        // it may have filled while the car was signalling.
        if (Time.time >= laneChangeStartTime && targetLane != -1){
            //start to change lanes
            if(!CheckLane(targetLanePos)) { //recheck lane in case of changing obstacles
                // Aborting gives up any lead-car claim on the target lane and falls back to the
                // current lane's centre and preset speed.
                if(globalState.trafficDir.frontCars[targetLane] == this)
                    globalState.trafficDir.frontCars[targetLane] = null; //if we were the lead cart in that lane make it null
                targetLane = -1;
                targetSpeed = mySpeed;
                myLanePosition = trafficDir.lanePositions[myLaneIndex];
            } else {
                // Progress runs from 0 to 1 over laneChangeDuration. With 1.5 s, 0.75 s in gives
                // 0.5, which is halfway between the two lane centres.
                float laneChangeProgress = Mathf.Clamp01((Time.time - laneChangeStartTime) / laneChangeDuration);
                float newX = MathS.SmoothStep(myLanePosition,targetLanePos,laneChangeProgress);
                Vector3 position = _transform.position;
                position.x = newX;
                _transform.position = position;
                //finished changing lanes
                if (laneChangeProgress >= 1){ //should fairly rarely be greater than 1.
                    // If the car is beside the player, its occupancy count moves to the new lane,
                    // so each lane's count stays equal to the number of cars next to the player in
                    // it.
                    if(nearPlayer){
                        globalState.playerLanesOccupied[myLaneIndex] = globalState.playerLanesOccupied[myLaneIndex] - 1;
                        globalState.playerLanesOccupied[targetLane] = globalState.playerLanesOccupied[targetLane] + 1;
                    }
                    // The lead-car slot of the lane being left is released before myLaneIndex
                    // changes.
                    if(globalState.trafficDir.frontCars[myLaneIndex] == this)
                        globalState.trafficDir.frontCars[myLaneIndex] = null; //if we were the lead cart in that lane make it null
                    myLanePosition = targetLanePos;
                    myLaneIndex = targetLane;
                    mySpeed = targetSpeed;
                    targetLane = -1;
                }
                //if indicating, how much longer do we have to think about this maneuver without constantly rechecking
                nextThinkTime = Time.time + 0.5f;
        }
    } else {
        //we're in our final lane and driving straight
        float toLaneCenter = myLanePosition - _transform.position.x;
        //We have a set inaccuracy that the AI is prone to drive at, and it'll average it out over time.
        if (Mathf.Abs(toLaneCenter) > driverInaccuracy * 2){
            float target = _transform.position.x <= myLanePosition ? myLanePosition - driverInaccuracy * 2: myLanePosition + driverInaccuracy * 2;
            float newX = MathS.LerpUnclamped(_transform.position.x, target, Time.deltaTime*2);
            Vector3 position = _transform.position;
            position.x = newX;
            _transform.position = position;
            offset = 0;
        } else{
            //trying to stay in the middle of the lane with somewhat erratic movements. That means find the middle ground between the current and target positions, and lean towards the target position as time goes on.
            float lerpPerc = Mathf.Clamp01(Time.deltaTime * swerveRate);
            // The random target is centred on the lane centre, plus or minus driverInaccuracy.
            // Smoothing offset toward it keeps the car wandering within the lane.
            float swerveRandom = UnityEngine.Random.Range(-driverInaccuracy + toLaneCenter, driverInaccuracy + toLaneCenter);
            offset = MathS.LerpUnclamped(offset, swerveRandom ,lerpPerc);
            float newX = _transform.position.x + offset;
            Vector3 position = _transform.position;
            position.x = newX;
            _transform.position = position;
            
        }
    }
        
        
    }
    }

    public virtual IEnumerator  ShowExclamation (){
        // Only one exclamation mark shows at a time.
        if(showingExclamation)
            yield break;
        showingExclamation = true;
        yield return new WaitForSeconds(0.1f);
        Vector3 exclamationPos = _renderer.bounds.center - new Vector3(0,0,_renderer.bounds.extents.z);
        GameObject exclamationMark = Instantiate(globalState.exclamationMark, exclamationPos, Quaternion.identity) as GameObject;
        Transform exclamationTransform = exclamationMark.transform;
        // The mark is parented to the camera, but its position is reset to the car's rear edge
        // every frame for 1.5 s.
        exclamationTransform.parent = globalState.cameraObject.transform;
        exclamationTransform.localEulerAngles = new Vector3(0,0,0);
        float destroyTime = Time.time + 1.5f;
        while(Time.time < destroyTime) {
            exclamationTransform.position = _renderer.bounds.center - new Vector3(0,0,_renderer.bounds.extents.z);
            yield return null;
        }
        Destroy(exclamationMark);
        showingExclamation = false;
    }

    /// <summary>
    /// This sweeps a 0.4 radius capsule along the target lane's centre line. It starts 3 units
    /// behind the car and ends 3 units ahead, or 15 ahead when the horn is active. With the horn
    /// active, the player's layer counts as an obstacle too.
    /// </summary>
    public virtual bool  CheckLane ( float lanePos  ){
        float sphereRadius = 0.4f; //Allow us to do a capsule instead of a box cast.
        Bounds bounds = _renderer.bounds;
        Vector3 startPos = default(Vector3);
        Vector3 endPos = default(Vector3);
        //Control where the check starts in case the player's blocking a spot in the lane but disappears before the change can occur. Just make sure we're a couple of cars behind them at least.
        if( playerObject.IsHornActive() ){
            startPos = new Vector3(lanePos, 1, bounds.min.z - 3);
            endPos = new Vector3(lanePos, 1, bounds.max.z + 15);
        } else {
            startPos = new Vector3(lanePos, 1, bounds.min.z - 3);
            endPos = new Vector3(lanePos, 1, bounds.max.z + 3);
        }
        int ownLayer = _gameObject.layer;
        // Only this root object is moved to layer 2, so its own collider is skipped as long as
        // layerMask leaves out layer 2. The layer is restored before returning.
        _gameObject.layer = 2; //Temporarily ignore this collider layer
        bool clear;
        if (playerObject.IsHornActive())
            clear = !Physics.CheckCapsule(startPos, endPos, sphereRadius, layerMask.value | playerLayer.value); //If not true, there's something in that lane.
        else
            clear = !Physics.CheckCapsule(startPos, endPos, sphereRadius, layerMask); //If not true, there's something in that lane.
        _gameObject.layer = ownLayer;
        return clear;
    }

    public virtual void  OnCollisionEnter ( Collision other  ){
        if(!_rigidbody)
            return;
        collisionNum++;
        // The push and spin happen only on exactly the second collision. The force scales with
        // player speed × 50.
        if(collisionNum == 2) {
            playerScript aplayer= (playerScript)playerObject.GetComponent(typeof(playerScript));
            _rigidbody.AddForce(new Vector3(0,0,aplayer.playerSpeed * 50));
            _rigidbody.AddTorque(new Vector3(UnityEngine.Random.Range(-10,10),UnityEngine.Random.Range(-10,10),UnityEngine.Random.Range(-10,10)));
        }
    }

    public virtual void  Awake (){
        _transform = transform;
        // If this object has no renderer, the renderer is taken from a child named "Renderer".
        _renderer = renderer != null ? renderer : this.transform.Find("Renderer").renderer;
        _collider = collider;
        _rigidbody = rigidbody;
        _gameObject = gameObject;

        //store references to important objects
        globalState = GlobalState.GetInstance();
        _transform.parent = globalState.transform;
        tal = (turnAndLean)this.GetComponent(typeof(turnAndLean) );
        diffProgression = globalState.diffProg;
        playerObject = globalState.playerObject;
        trafficDir = globalState.trafficDir;
        gameMode = PlayerPrefs.GetInt("GameMode", 0);
        // The inspector values are saved here so Restart can undo the per-life zeroing and
        // doubling.
        baseLaneChangeChance = laneChangeChance;
        baseTurnSignalWarningTime = turnSignalWarningTime;
        Component[] collidersInChildren = this.GetComponentsInChildren(typeof(Collider) , true);
        myColliders = new Collider[collidersInChildren.Length] ;
        for (int i = 0; i < collidersInChildren.Length; i++) {
            myColliders[i] = collidersInChildren[i] as Collider;
        }
        TurnOffBlinkers();
        Transform hornObj = this.transform.Find("HornSound");
        useAudio = true;
        if(hornObj != null) {
            passBySoundSource = (hornObj.GetComponent(typeof(AudioSource) )as AudioSource);
        }
        SetupGifts();
    }
    public virtual void  SetupGifts (){
        bikeSettings = BikeSettings.GetBikeSettings();
        givesGifts = bikeSettings.storyModeSettings.receivesGifts;
        if(givesGifts) {
            giftObjectL = this.transform.Find("GiftL");
            giftObjectR = this.transform.Find("GiftR");
            // Both gift anchors are required. Without them, the car never offers gifts.
            if(giftObjectL == null || giftObjectR == null)
                givesGifts = false; //make sure this object has our gift objects assigned
            else {
                giftSounds = bikeSettings.storyModeSettings.giftSounds;
                if(bikeSettings.bikeModel.name == "PocketBike")
                    checkForBurgers = true;
                else
                    checkForBurgers = false;
                if(bikeSettings.bikeModel.name == "Scooter")
                    checkForRoses = true;
                else
                    checkForRoses = false;
            }
        } else {
            checkForBurgers = false;
            checkForRoses = false;
        }
    }
}

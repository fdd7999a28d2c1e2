/*
 * Drives the player's car: once StartDriving clears the starting flag, each Update burns fuel,
 * scores distance through GlobalScore, moves currentSpeed toward maxSpeed (or 1.5 times it while
 * boosting) and moves the CharacterController by tilt steering and that speed. Boosts are charged
 * by staying in the oncoming-lane trigger and spent through StartBoost, and their gains, starts
 * and ends are sent to the boostDelegates objects by SendMessage. Collisions push cones and cars
 * and cost health or, during a boost, blow cars up for bonus gold. Losing all health or fuel sets
 * dead, which stops Update, and calls the game controller's GameOver.
 */
using UnityEngine;
using System.Collections;
public class PlayerCarControllerC : MonoBehaviour
{
    public float maxSpeed = 20.0f;
    public float forwardAcceleration = 1.0f;
    public float xSpeed = 15.0f;
    public float health = 100.0f;
    public float maxHealth = 100.0f;
    public float currentFuel = 100.0f;
    public float maxFuel = 100.0f;
    public int maxBoost = 5;
    public float secondsToChargeBoost = 3.0f;
    public int boostBonusGold = 10;
    public float BoostDuration = 10.0f;
    public GameObject[] boostDelegates;
    public bool canBoost = true;
    public UnityEngine.Transform shadowTransform;
    
    public bool PowerUp_CrazyPhysicsOn;
    public bool PowerUp_DoubleBonusGold;
    public bool PowerUp_Invincible;
    public bool PowerUp_DoubleGasTank;
    public bool PowerUp_StartWithBoosts;
    
    public bool PowerUp_HalfDamage;
    public bool hasGuns;

    public PlayerCamera playerCamera;
    public CameraShake cameraShake;
    public int handling;
    /// <summary>
    /// Ground height the car is pinned to each frame; sinking below it ends a jump.
    /// </summary>
    private float playerForcedY = 0.7f;
    /// <summary>
    /// z at which distance scoring last paid out; set by StartDriving and advanced in Update.
    /// </summary>
    private float lastScoredZ;
    public bool penaltyForHittingCones;
    private int penalty;
    public bool carsExplodeOnContact;
    public int BoostCount;
    public float BoostTime;
    private bool isInvincible;
    public float currentSpeed;
    public bool dead;
    public bool isSlipping;
    /// <summary>
    /// Smoothed steering carried between frames while isSlipping is set.
    /// </summary>
    private float xMomentum;
    public bool oilSliding;
    public float oilSlideTime;
    public float oilSlideX;
    public ParticleEmitter oilParticle;
    public ParticleEmitter smokeParticle;
    private bool isDamaged;
    public int BonusScore;
    public bool boostNextFrame;
    public bool isBoosting;
    public int CarsDestroyed;
    public EditedObjectPool BonusPopupPool;
    public ParticleEmitter boostParticleEmitter;
    public ParticleEmitter transformSmokeEmitter;
    public Renderer boostTrail;
    public GameObject lightningBolt;
    public GameObject boostGUI;
    public int TransformCount;
    public GameObject carShadow;
    public AudioSource thunderAudio;
    public TimeController timeController;
    public AudioSource oilAudio;
    public GameObject explosionPrefab;
    public ParticleEmitter sparkEmitter;
    public ParticleEmitter sparkEmitterGUI;
    public ParticleEmitter fuelEmitter;
    private CharacterController controller;
    private bool isStarting;
    /// <summary>
    /// Cars smashed during the current boost; each one pays DestructionSpree times boostBonusGold.
    /// </summary>
    private int DestructionSpree;
    private UnityEngine.Transform myTransform;
    private DODGameController gameController;
    public bool isInOncomingLane;
    /// <summary>
    /// Fraction of the next boost charged in the oncoming lane; reset when a boost is earned or the
    /// lane is left.
    /// </summary>
    public float boostCharging;
    private bool isInAir;

    private void AddCoins(int coins)
    {
        gameController.goldPickedUp += coins;
        GameObject gameObject = BonusPopupPool.Instantiate();
        BonusPopupController component = gameObject.GetComponent<BonusPopupController>();
        component.targetObject = this.gameObject;
        component.SetText("+" + coins.ToString());
        component.guiCamera = gameController.guiCamera;
        component.PositionOnGUI();
    }
    
    /// <summary>
    /// Fuel is clamped at maxFuel, so a pickup on a full tank adds nothing but still emits
    /// particles.
    /// </summary>
    void AddFuel(int fuel)
    {
        currentFuel += fuel;
        if(currentFuel > maxFuel)
            currentFuel = maxFuel;
        fuelEmitter.Emit();
    }

    private void AddPenalty(int ipenalty)
    {
        penalty += ipenalty;
    }

    public int GetPenalty()
    {
        return penalty;
    }

    private void Jump()
    {
        isInAir = true;
    }

    /// <summary>
    /// Converts integer ratings into driving values; e.g. TopSpeed 3 gives maxSpeed 70.15,
    /// Acceleration 2 gives 16, Handling 2 gives 68, MaxHealth 3 gives 102 and MaxFuel 2 gives 71
    /// (142 with PowerUp_DoubleGasTank). The power-up flags are read here, so they must be set
    /// before this call; maxBoost is not taken from the stats.
    /// </summary>
    public void SetupFromPlayerCarStats(PlayerCarStats stats)
    {
        maxSpeed = 43f + stats.TopSpeed * 9.05f;
        forwardAcceleration = 6.0f + 5.0f * stats.Acceleration;
        handling = 48 + 10 * stats.Handling;
        health = maxHealth = 45 + stats.MaxHealth * 19;
        currentFuel = maxFuel = 45 + stats.MaxFuel * 13;
        if(PowerUp_DoubleGasTank) {
            maxFuel *= 2f;
            currentFuel *= 2f;
        }

        // These three boosts go through AddBoostNewSystem, which applies no maxBoost check.
        if(PowerUp_StartWithBoosts) {
            for(int i = 0; i < 3; i++) {
                AddBoostNewSystem();
            }
        }

        shadowTransform.localScale = new Vector3(stats.PropScaleFactor, stats.PropScaleFactor, stats.PropScaleFactor);
    }

    /// <summary>
    /// Adds one boost and notifies each delegate; callers decide whether maxBoost allows it.
    /// </summary>
    private void AddBoostNewSystem()
    {
        BoostCount++;
        foreach(GameObject delegateTo in boostDelegates)
            delegateTo.SendMessage("AddBoost", SendMessageOptions.DontRequireReceiver);
    }

    private void Start()
    {
        myTransform = transform;
        TransformCount = 0;
        BonusScore = 0;
        CarsDestroyed = 0;
        dead = false;
        gameController = FindObjectOfType(typeof(DODGameController)) as DODGameController;
        controller = GetComponent<CharacterController>();
        isDamaged = false;
        // Update returns early until StartDriving clears this.
        isStarting = true;
    }

    public void StartDriving() 
    {
        isStarting = false;
        // Scoring counts only distance covered from here on.
        lastScoredZ = myTransform.position.z;
    }
    
    public void LightningStrike()
    {
        StartCoroutine(LightningStrikeThread());
    }

    /// <summary>
    /// Waits 1.5 s, then shows the bolt and plays thunder for 0.5 s; without a bolt object nothing
    /// happens.
    /// </summary>
    public IEnumerator LightningStrikeThread()
    {
        if(lightningBolt)
        {
            yield return new WaitForSeconds(1.5f);
            lightningBolt.SetActive(true);
            thunderAudio.Play();
            yield return new WaitForSeconds(0.5f);
            lightningBolt.SetActive(false);
        }
    }

    public void StartBoost()
    {
        // StartBoostThread repeats the count and isBoosting checks; checking here also keeps
        // ShowSmashCars from firing when no boost can start.
        if(canBoost && BoostCount >= 1 && !isBoosting)
        {
            StartCoroutine(StartBoostThread());
            gameController.ShowSmashCars();
        }
    }
    
    void OnTriggerEnter(Collider other)
    {
        //oncoming lane
        if(other.gameObject.layer == 13) {
            isInOncomingLane = true;
            foreach(GameObject delegateTo in boostDelegates)
                delegateTo.SendMessage("EnteredOncomingLane", SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnTriggerExit(Collider other)
    {
        //oncoming lane
        if(other.gameObject.layer == 13) {
            isInOncomingLane = false;
            // Leaving the lane throws away any partial boost charge.
            boostCharging = 0f;
            foreach(GameObject delegateTo in boostDelegates)
                delegateTo.SendMessage("ExitedOncomingLane", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Starts the boost state and resets the spree; Update counts BoostTime down and ends the
    /// boost, while this coroutine only sends EndBoost to the delegates 0.5 s before the full
    /// duration (9.5 s for the default 10).
    /// </summary>
    public IEnumerator StartBoostThread()
    {
        if(BoostCount >= 1 && !isBoosting)
        {
            TransformCount++;
            BoostCount--;
            // Boost invincibility turns car hits into smashes and makes ApplyDamage ignore damage;
            // Update clears it when BoostTime runs out.
            isInvincible = true;
            foreach(GameObject delegateTo in boostDelegates)
                delegateTo.SendMessage("StartBoost", SendMessageOptions.DontRequireReceiver);

            isBoosting = true;
            BoostTime = BoostDuration;
            if(boostGUI)
                boostGUI.animation.Play();
            if(transformSmokeEmitter)
                transformSmokeEmitter.emit = false;
            boostTrail.enabled = true;
            DestructionSpree = 0;
            
            yield return new WaitForSeconds(BoostTime - 0.5f);

            foreach(GameObject delegateTo in boostDelegates)
                delegateTo.SendMessage("EndBoost", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void SlideOnOil()
    {
        // Slide direction is fixed from the tilt at contact; Update applies it for one second.
        oilSlideX = Input.acceleration.x * 1.3f;
        oilSlideTime = 1.0f;
        oilSliding = true;
        oilAudio.Play();
        oilParticle.emit = true;
    }

    public void Update()
    {
        if(dead || isStarting)
            return;

        if(Input.GetKeyDown("p")) 
        {
            gameController.PauseGame();
        }
        
        float xInput = 0;
        float yInput = 0;
        float flippedValue = 0;

        xInput = GetXInput();
        flippedValue = xInput;

        // Blends the tilt into xMomentum by handling/7000 per frame; handling 68 moves it about 1%
        // toward the input each frame, and the result adds 1.5 times xMomentum to 80% of the raw
        // input.
        if(isSlipping)
        {
            float handlingFactor = ((float)handling) / 7000.0f;
            xMomentum = xMomentum * (1.0f-handlingFactor) + xInput*(handlingFactor);
            xInput *= 0.8f;
            xInput += xMomentum * 1.5f;
        }
        // Fuel drops by one unit per second of scaled time.
        currentFuel -= Time.deltaTime;
        smokeParticle.worldVelocity = new Vector3(0,0,currentSpeed);
        // Throttle is always full, so the speed targets below are maxSpeed itself.
        yInput = 1.0f;

        // Score comes only in steps of more than 2 units; the remainder carries over because
        // lastScoredZ moves on only by the units scored.
        int calculatedScore = (int)(myTransform.position.z - lastScoredZ);
        // E.g. 3.7 units since lastScoredZ truncates to 3, adds 9 points and leaves 0.7 pending.
        if(calculatedScore > 2)
        {
            GlobalScore.AddPoints(calculatedScore * 3);
            lastScoredZ += calculatedScore;
        }

        //Check fuel level
        if(currentFuel < 1.0f)
        {
            // maxSpeed shrinks 5% every frame while the tank is empty and is never restored here,
            // so the braking branches pull currentSpeed down until OutOfGas fires below speed 1.
            maxSpeed = maxSpeed * 0.95f;
            if(currentSpeed < 1)
                OutOfGas();
        }

        // This also runs while boosting, so a boosting car below maxSpeed gains twice the
        // acceleration.
        if(currentSpeed < maxSpeed * yInput)
        {
            currentSpeed += forwardAcceleration * Time.deltaTime;
        }

        if(isBoosting)
        {
            // For all but the last second of a boost the cap is 1.5 times maxSpeed; in that last
            // second the car brakes at three times its acceleration back to maxSpeed.
            if(BoostTime > 1f)
            {
                if(currentSpeed < maxSpeed * yInput * 1.5f)
                {
                    currentSpeed += forwardAcceleration * Time.deltaTime;
                }
            } else {
                if(currentSpeed > maxSpeed * yInput)
                {
                    currentSpeed -= 3.0f * forwardAcceleration * Time.deltaTime;
                }
            }
            BoostTime -= Time.deltaTime;
            if(BoostTime < 1f)
            {
                TrailRenderer r = boostTrail.GetComponent<TrailRenderer>();
                // The trail narrows over the final second, e.g. BoostTime 0.5 gives widths 1.25
                // and 2.5.
                r.startWidth = BoostTime * 2.5f;
                r.endWidth = BoostTime * 5f;
            }
            if(BoostTime < 0.1f)
            {
                BoostTime = 0.0f;
                isBoosting = false;
                isInvincible = false;
                boostTrail.enabled = false;
                DestructionSpree = 0;
                TrailRenderer r = boostTrail.GetComponent<TrailRenderer>();
                // Widths go back to full so the next boost starts with a wide trail.
                r.startWidth = 2.5f;
                r.endWidth = 5f;
            }
        } else
        {
            if(currentSpeed > maxSpeed * yInput)
            {
                currentSpeed -= 3.0f * forwardAcceleration * Time.deltaTime;
            }
        }

        //charge boost
        if(isInOncomingLane && !isBoosting && BoostCount < 5) {
            boostCharging += Time.deltaTime/ secondsToChargeBoost;
            if(boostCharging > 1f) {
                 boostCharging = 0f;
                 if(BoostCount < maxBoost) {
                    AddBoostNewSystem();
                 }
            }
        }

        if (this.oilSliding)
        {
            this.oilSlideTime -= Time.deltaTime;
            // During a slide the car follows oilSlideX times xSpeed; the tilt input, already
            // scaled by xSpeed in GetXInput, counts only a fiftieth.
            xInput = (this.oilSlideX + xInput / 50f) * xSpeed;
            if (this.oilSlideTime <= 0f)
            {
                this.oilSliding = false;
                this.oilParticle.emit = false;
            }
        }

        if(isInAir)
        {
            // The fall speed is -200 times deltaTime before Move's own deltaTime scaling; the jump
            // ends once the car sinks below playerForcedY.
            controller.Move(new Vector3(xInput, -200f * Time.deltaTime, currentSpeed) * Time.deltaTime);
            if(myTransform.position.y < playerForcedY)
                isInAir = false;
        }

        if(!isInAir)
        {
            controller.Move(new Vector3(xInput, 0, currentSpeed) * Time.deltaTime);
            // Pinning y holds the car at ground height whatever the collisions did.
            myTransform.position = new Vector3(myTransform.position.x,playerForcedY,myTransform.position.z);
        }

        if (currentFuel > 1f)
        {
            // Engine sound follows speed: at 70, pitchFactor 0.5 gives pitch 0.3 times timeScale
            // and volume 0.75; the 1.8 cap is reached at speed 252.
            float pitchFactor = this.currentSpeed / 140f;
            if (pitchFactor > 1.8f)
                pitchFactor = 1.8f;
            this.audio.pitch = (0.2f + 0.2f * pitchFactor) * Time.timeScale;
            this.audio.volume = 0.5f + 0.5f * pitchFactor;
        }

        Quaternion rotation = myTransform.rotation;
        // Sets the quaternion's y component directly from the steering value taken before slipping
        // and oil were applied.
        rotation.y = flippedValue/56.0f;
        myTransform.rotation = rotation;

        // 0.29 corresponds to a steering value beyond about 16.24; the skid sound plays only above
        // speed 105.
        if (rotation.y > 0.29f || rotation.y < -0.29f)
        {
            if (this.currentSpeed > 105f)
            {
                QF_GlobalSound.Play(SoundLibrary.Effect_CarSkid, QF_GlobalSound.PlayMode.DontPlay);
            }
        }
    }

    private float GetXInput()
    {
        float xInput = 0;
        // Tilt times (0.6 + handling/300) times xSpeed: handling 68 and xSpeed 15 turn tilt 0.5
        // into about 6.2.
        xInput = Input.acceleration.x * (0.6f + ((float)handling) / 300.0f) * this.xSpeed;
        
        // Below speed 35 steering scales down linearly, so a stopped car cannot steer.
        if (currentSpeed < 35) 
            xInput *= currentSpeed / 35f;
        
        return xInput;
    }

    public void BlowCarUp(bool quietly = false)
    {
        // Slows game time to a fifth for the crash.
        Time.timeScale = 0.2f;
        gameObject.layer = 2;
        // Velocity is copied before the CharacterController is destroyed; the quiet push uses its
        // direction.
        Vector3 normal = new Vector3(controller.velocity.x, controller.velocity.y, controller.velocity.z);
        
        // The car becomes a physics wreck: the CharacterController goes, a box collider is added
        // and the attached Rigidbody gets gravity.
        Destroy(GetComponent<CharacterController>());
        gameObject.AddComponent<BoxCollider>();
        BoxCollider b = GetComponent<BoxCollider>();
        b.size = new Vector3(1.5f, 2.1f, 5f);
        rigidbody.useGravity = true;
        if(!quietly) {
            Instantiate(explosionPrefab, myTransform.position + new Vector3(0f,1f,1.5f), Quaternion.identity);
            float additionalForce = UnityEngine.Random.Range(0.3f, 1.2f);
            Rigidbody r = GetComponent<Rigidbody>();
            // The impulse is applied 0.3 to 1.2 units up and 5.8 to 6.7 units behind the car's
            // position, so it also turns the wreck.
            r.AddForceAtPosition(Vector3.up * 220f + Vector3.forward * 180f, myTransform.position + new Vector3(0, 0 + additionalForce, -7+additionalForce), ForceMode.Impulse);
        } else {
            Rigidbody r = GetComponent<Rigidbody>();
            r.AddForceAtPosition(normal.normalized * 145f, transform.position, ForceMode.Impulse);
        }
    }

    /// <summary>
    /// Sorts each contact by the hit object's layer: layer 11 is ignored, layer 14 starts a jump,
    /// layer 2 is handled as a cone and anything else as a car.
    /// </summary>
    public void OnControllerColliderHit(ControllerColliderHit hit)
    {

        if(dead)
            return;

        Rigidbody otherBody = hit.collider.attachedRigidbody;
        //Hitting a clear area
        if(hit.collider.gameObject.layer == 11) {
            return;
        }

        //Check ramp - jump
        if(hit.collider.gameObject.layer == 14) {
            Jump();
            return;
        }

        //Check Cone
        if(hit.collider.gameObject.layer == 2)
        {
            Vector3 momentum = new Vector3(hit.moveDirection.x,0,hit.moveDirection.z);
            otherBody.AddForceAtPosition(momentum * (currentSpeed/1.3f), myTransform.position, ForceMode.Impulse);

            QF_GlobalSound.Play(SoundLibrary.Effect_Rubber, QF_GlobalSound.PlayMode.DontPlay);

            // Each cone hit costs one unit of speed above 20 and, with penaltyForHittingCones, one
            // penalty point and 1.5 health.
            if(currentSpeed > 20f)
                currentSpeed -= 1.0f;
            if(penaltyForHittingCones)
            {
                AddPenalty(1);
                health -= 3f / 2.0f;
                sparkEmitter.Emit();
                if (health < 0.01)
                {
                    dead = true;
                    Die();
                }
            }

            return;
        }

        //Hit Car
        if(currentSpeed > 2f)
            currentSpeed -= 1.0f;
        
        // During a boost only rigidbodies on layer 12 are smashed; other hits cost no health.
        if(isInvincible)
        {
            if(otherBody)
                if(otherBody.gameObject.layer == 12)
                {
                    // Lifts the smashed car to y 5 before sending BlowUp.
                    otherBody.transform.position = new Vector3(otherBody.transform.position.x, 5f, otherBody.transform.position.z);
                    if(PowerUp_CrazyPhysicsOn)
                        otherBody.AddForceAtPosition(Vector3.up * 250f + Vector3.forward * 150f, myTransform.position, ForceMode.Impulse);
                    otherBody.SendMessage("BlowUp");
                    CarsDestroyed++;
                    DestructionSpree++;
                    // Bonus grows with the spree: the third car with boostBonusGold 10 gives 30,
                    // or 60 with PowerUp_DoubleBonusGold.
                    int BonusGold = DestructionSpree * boostBonusGold;
                    if (PowerUp_DoubleBonusGold) BonusGold *= 2;
                    gameController.bonusGold += BonusGold;
                    GameObject BonusPopup = BonusPopupPool.Instantiate();
                    BonusPopupController b = BonusPopup.GetComponent<BonusPopupController>();
                    b.targetObject = this.gameObject;
                    b.SetText("+" + BonusGold.ToString());
                    b.guiCamera = gameController.guiCamera;
                    b.PositionOnGUI();
                }
        }
        else
        {
            // Damage is per contact frame: at speed 60 and deltaTime 0.02 it is 0.9, tripled for
            // layer 12 hits in the oncoming lane, then halved by PowerUp_HalfDamage.
            float damagePln = Time.deltaTime * (this.currentSpeed / 3f + 25f);
            
            if (hit.collider.gameObject.layer == 12 && isInOncomingLane)
                damagePln *= 3;
            if (this.PowerUp_HalfDamage)
                damagePln /= 2f;

            QF_GlobalSound.Play(SoundLibrary.Effect_CarCollide, QF_GlobalSound.PlayMode.DontPlay);

            // Shake scales with damage, capped at 4.
            float shakeIntensity = damagePln / 6;
            if(shakeIntensity > 4f)
                shakeIntensity = 4f;

            if (otherBody)
            {
                Vector3 momentum = new Vector3(hit.moveDirection.x,0,hit.moveDirection.z);
                otherBody.AddForceAtPosition(momentum * (currentSpeed/3.0f), myTransform.position, ForceMode.Impulse);
                if (this.PowerUp_CrazyPhysicsOn)
                    otherBody.AddForceAtPosition((Vector3.up * 20f + momentum * this.currentSpeed), myTransform.position, ForceMode.Impulse);
                if (this.carsExplodeOnContact)
                {
                    otherBody.SendMessage("BlowUp");
                    // Exploding cars replace the damage with a flat 35, or 70 in the oncoming
                    // lane, after the half-damage step, so that power-up does not reduce it.
                    damagePln = 35f;
                    if (isInOncomingLane)
                        damagePln *= 2f;
                    shakeIntensity = 2.5f;
                }
            }
            cameraShake.Shake(shakeIntensity, 0.3f);

            sparkEmitter.transform.LookAt(hit.collider.transform);
            sparkEmitter.transform.Rotate(90f, 0f, 0f);
            sparkEmitter.Emit();
            if (sparkEmitterGUI)
                sparkEmitterGUI.Emit();
                
            // PowerUp_Invincible only skips health loss; shake, sparks and pushes still happen.
            if (!this.PowerUp_Invincible)
            {
                this.health -= damagePln;
                // Smoke starts once, the first time health drops below 30.
                if (this.health < 30.0f && !this.isDamaged)
                {
                    this.isDamaged = true;
                    this.smokeParticle.emit = true;
                }
            }
        }

        if (this.health < 0.01f)
        {
            this.dead = true;
            this.Die();
        }
    }

    /// <summary>
    /// Ends the run without an explosion; the car stays intact.
    /// </summary>
    public void OutOfGas()
    {
        this.dead = true;
        Time.timeScale = 0.2f;
        this.audio.Stop();
        this.gameController.GameOver();
    }
    /// <summary>
    /// Explodes the car and calls GameOver at once.
    /// </summary>
    public void Die()
    {
        if (oilParticle)
        {
            oilParticle.emit = false;
        }
        if(carShadow) 
        {
            carShadow.SetActive(false);
        }
        smokeParticle.worldVelocity = new Vector3(0,0,0);
        this.dead = true;

        BlowCarUp();

        currentSpeed = 140f;
        this.audio.Stop();
        this.gameController.GameOver();
    }
    /// <summary>
    /// Wrecks the car without an explosion, pushed along its last velocity; GameOver waits 1 s of
    /// scaled time, about 5 real seconds at the 0.2 time scale BlowCarUp sets.
    /// </summary>
    public void DieSoftly()
    {
        if (oilParticle)
        {
            oilParticle.emit = false;
        }
        if(carShadow) 
        {
            carShadow.SetActive(false);
        }
        this.dead = true;

        BlowCarUp(true);
        Debug.Log("blow up");

        this.audio.Stop();
        StartCoroutine(GameOverDelayed(1f));
    }

    IEnumerator GameOverDelayed(float seconds) {
        yield return new WaitForSeconds(seconds);
        Debug.Log("dead");
        this.gameController.GameOver();
    }

    /// <summary>
    /// Only boost invincibility blocks this damage; PowerUp_Invincible does not.
    /// </summary>
    public void ApplyDamage (float damage)
    {
        if(isInvincible)
            return;

        health -= damage;
        if (this.health < 0.01f)
        {
            this.dead = true;
            this.Die();
        }
    }

    /// <summary>
    /// healthPercent is a fraction of maxHealth: 0.25 with maxHealth 100 adds 25, clamped at
    /// maxHealth.
    /// </summary>
    public void addHealthPercent (float healthPercent)
    {
        if (health + healthPercent * maxHealth > maxHealth)
        {
            health = maxHealth; 
        }
        else
        {
            health += healthPercent * maxHealth; 
        }
    }

    /// <summary>
    /// Clamps to maxBoost and, unlike AddBoostNewSystem, sends nothing to the boost delegates; the
    /// particles emit even when already full.
    /// </summary>
    public void addBoost (int boostAmount)
    {
        boostParticleEmitter.Emit();
        if (BoostCount + boostAmount > maxBoost)
        {
            BoostCount = maxBoost; 
        }
        else
        {
            BoostCount += boostAmount; 
        }
    }

}

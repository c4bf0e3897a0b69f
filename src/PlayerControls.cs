using UnityEngine;
using System.Collections;


/// <summary>
/// Player container that slides from StartPosition to GamePlayPosition, then steers on X by device
/// tilt, takes hits from enemies and bullets, and restarts with a blinking invulnerable period.
/// </summary>
public class PlayerControls : MonoBehaviour {
	public bool CameraFollowPlayer = true;
	public float MaxYawAngle = 30;
	public float MaxRollAngle = 40;
	public float PlayerLife = 100;
	public delegate void EndGameEventHandler();
	public delegate void RestartEventHandler();
	public float Oscillation = 0.02f;
	public int DamageAmountBack = 25;
	public int DamageAmountSide = 10;
	public float BulletSpeed = 15;
	public float BulletDamage = 5;
	public bool PlayerExplodeWhenDead;
// Player moves through constant Z axis.
// Player moves through X axis to avoid obstacles.
//Player is the container that contains a character and its bike.
//character and its bike can operate independently.
//By default, their rotations and movements are synchorized.
	public bool CharacterRoll;			// Character tilts its body when steering;
	public GameObject character; 		// The visual game object for a character that contains all displayable objects.
										// It tilts its roll garment when steering;
	public ParticleSystem Engine;		// Engine smoke in flame-out state.
	public ParticleSystem SecondEngine; // Turbine that activates when shaking is detected.
	public ParticleEmitter TurboSmoke;  // Smoke from Turbine
	public ParticleSystem LeftFire;		// conbustion chamber for the left arm cannons
	public ParticleSystem RightFire;    // conbustion chamber for the right arm cannons
	public GameObject ShadowTexture;	// shadow for turbine
	public ParticleEmitter Fire; 		// set this on when the plyer is dead and has internal explosion;
	public Camera GameCamera;
	public Transform StartPosition;
	public Transform GamePlayPosition;
	public Transform ExplosionPrefab;
	public Transform HitSoundPrefab;
	public AnimationCurve Curve;
	
	
	
	public static event RestartEventHandler OnPlayAgain;
	public static event EndGameEventHandler OnCarDestroyed;
	
	private Vector3 PlayerOriginPos;
	private Vector3 hitPosition;
	private float xSpeed = 40;		// Player's speed at which being steered.  wasd > left , right arrow keys
	private float totalSteps=0;
	private float step;
	private float invulnerableTimer;
	
	private bool carDestroyed;
	private bool carOnIntro;
	private bool dead;			// used for internal explosion
	private bool restartCar;
	
	private Rigidbody PlayerRigidbody;
	/// <summary>
	/// Seconds the collider stays off after a restart; Blink is started with the same value so the
	/// blinking and the invulnerability end together.
	/// </summary>
	private const float INVULNERABLE_MAX_TIME=6;
	
	private FloatNotification receiveHitMessage ; 	
	private Vector3Notification receiveDamageParticle;
	
	private  BulletNotification bulletMessageBullets; 
	private  Vector3Notification bulletDamageNotification ;
		
	// Use this for initialization
	void Start () {
		hitPosition= Vector3.zero;
		totalSteps=0; carDestroyed=false;carOnIntro=true; dead=false;
		
		receiveDamageParticle= new Vector3Notification(NotificationType.OnPlayerReceiveDamage, hitPosition) ;   	 
	   	receiveHitMessage = new FloatNotification(NotificationType.OnPlayerHitFromBack, 0) ;
		
		PlayerRigidbody =  gameObject.GetComponent<Rigidbody>();
		
// When initiatizing combustion Chamber notification, it needs layer,speed, damage, then locations
// of its left and right cannons so that bullets can be streamed from left and right cannons.
		if (LeftFire)
			bulletMessageBullets= new BulletNotification(NotificationType.OnSpawnBullets ,	"Player", BulletSpeed,
															BulletDamage,  LeftFire.transform.position,RightFire.transform.position);
		
		bulletDamageNotification= new Vector3Notification(NotificationType.OnPlayerReceiveDamage, hitPosition ); 
		
		NotificationCenter.defaultCenter.addListener(new OnNotificationDelegate(OnTouchedScreenAccel), NotificationType.OnTouchedScreenAccel);
		NotificationCenter.defaultCenter.addListener(new OnNotificationDelegate(OnTouchedScreenFire), NotificationType.OnTouchedScreenFire);
		NotificationCenter.defaultCenter.addListener(new OnNotificationDelegate(OnPressedPlayAgain), NotificationType.OnPressedPlayAgain);
		
		// Both engines start with emission off, children included, so nothing shows until an accel
		// touch arrives.
		Engine.enableEmission= false;
		foreach (Transform child in Engine.transform)
			child.GetComponent<ParticleSystem>().enableEmission = false;

		SecondEngine.enableEmission = false;
		foreach (Transform child in SecondEngine.transform)
			child.GetComponent<ParticleSystem>().enableEmission = false;
		
	}//end Start
	
	
	/// <summary>
	/// Must run before the first Update, otherwise PlayerOriginPos and step are still zero and the
	/// intro lerp cannot advance.
	/// </summary>
	public void Init(){// called by SceneBehavior start();
		PlayerOriginPos = GamePlayPosition.position;
		transform.position = StartPosition.position;
		// calculating step size with distance
		step = (1.5f / Vector3.Distance(PlayerOriginPos, StartPosition.position));	
	}//end Init
	
	
	// Remove event functions
	void OnDestroy() {
		// Each call builds a new delegate for the same method, and removal relies on that delegate
		// comparing equal to the one added in Start.
		NotificationCenter.defaultCenter.removeListener(new OnNotificationDelegate(OnTouchedScreenAccel), NotificationType.OnTouchedScreenAccel);
		NotificationCenter.defaultCenter.removeListener(new OnNotificationDelegate(OnTouchedScreenFire), NotificationType.OnTouchedScreenFire);
		NotificationCenter.defaultCenter.removeListener(new OnNotificationDelegate(OnPressedPlayAgain), NotificationType.OnPressedPlayAgain);
	}//end OnDestroy
	
	// Update is called once per frame
	void Update () {
		
		if (!carDestroyed)
		{// when player has not been destroyed, do the followings
			if (carOnIntro)
			{
				// totalSteps is not reset on restart, so the intro plays only once per Start.
				totalSteps += step * Time.deltaTime;
				float t = Curve.Evaluate(totalSteps);
				transform.position = Vector3.Lerp(StartPosition.position, PlayerOriginPos, t);
				// Writes the raw quaternion z component without renormalising, giving a small
				// wobble of amplitude Oscillation while sliding in.
				transform.rotation = new Quaternion(transform.rotation.x, transform.rotation.y, Mathf.Sin(Time.time * 3) * Oscillation, transform.rotation.w);
			
				if (t >= 1f){	
					// Posted once, because carOnIntro goes false in the same frame.
					NotificationCenter.defaultCenter.postNotification(new Notification(NotificationType.OnIntroDone)) ;
					carOnIntro = false;
				}
			}
			else
			{
// when player is ready and waiting, do the following. xSpeed = player steering speed 40
				float accell = Input.acceleration.x ;		// tilted value : -1 ~ 1 
				// Dead zone of plus or minus 0.004 so sensor noise does not drift the bike.
				if (accell>0.004 || accell<-0.004)
				{
					// Speed is xSpeed times tilt, capped at 14 units per second; full tilt of 1
					// gives 40, clamped to 14.
					transform.position += (new Vector3(Mathf.Clamp((xSpeed *accell), -14, 14 )*Time.deltaTime, 0, 0));
				}//end if
	// lerped position x coordinate
				transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(transform.eulerAngles.x, MaxYawAngle*Mathf.Clamp(accell,-1,1), transform.eulerAngles.z),  Time.deltaTime* 12);
				if (CharacterRoll)
				{
					character.transform.rotation = Quaternion.Lerp(character.transform.rotation, Quaternion.Euler(character.transform.eulerAngles.x, character.transform.eulerAngles.y, -MaxRollAngle*Mathf.Clamp(accell,-1,1)),   Time.deltaTime* 12);
				}
				float minExtend= -4, maxExtend=4;
				// Keeps the bike within the lane band of x from -4 to 4 after moving.
				transform.position = new Vector3(Mathf.Clamp(transform.position.x,minExtend, maxExtend), transform.position.y, transform.position.z);
			
	
				if (restartCar)
				{
					// OnPlayAgain fires every frame of the invulnerable period, not once, so
					// handlers must tolerate repeats.
					if (OnPlayAgain != null){
						OnPlayAgain();}
					invulnerableTimer += Time.deltaTime;
					if (invulnerableTimer >= INVULNERABLE_MAX_TIME)
					{
						invulnerableTimer = 0;
						// Collisions come back only after INVULNERABLE_MAX_TIME seconds of Update
						// time.
						transform.GetComponent<Collider>().enabled=true;
						restartCar = false;
					}
				}
				
				if (CameraFollowPlayer){
					// Only the camera X follows, smoothed; Y and Z stay where they are.
					GameCamera.gameObject.transform.position = new Vector3(Mathf.Lerp(GameCamera.gameObject.transform.position.x, transform.position.x, Time.deltaTime*8), GameCamera.gameObject.transform.position.y, GameCamera.gameObject.transform.position.z );
				}//end if camerafollows
			}//end if carOnIntro
		}//if !carDestroyed	
	}//end Update
	
 	private void OnTouchedScreenAccel(Notification note){
		// Assumes the notification is a BoolNotification; any other type leaves boolNote null and
		// throws here.
		BoolNotification boolNote = note as BoolNotification;
		if (boolNote.varBool)
		{ 
			if (Engine != null)
			{
				Engine.enableEmission  =true;
				foreach (Transform child in Engine.transform)
					child.GetComponent<ParticleSystem>().enableEmission = true;
			}
			if (SecondEngine != null)
			{
				SecondEngine.enableEmission  = true;
				foreach (Transform child in SecondEngine.transform)
					child.GetComponent<ParticleSystem>().enableEmission = true;
			}
			if (TurboSmoke != null)
			{
				// Accelerating raises turbo smoke to 80 to 240; releasing drops it back to the
				// idle 20 to 60.
				TurboSmoke.minEmission = 80;
				TurboSmoke.maxEmission = 240;
			}
		}// end if true
		else
		{
			if (Engine != null)
			{
				Engine.enableEmission =false;
				foreach (Transform child in Engine.transform)
					child.GetComponent<ParticleSystem>().enableEmission = false;
			}
			if (SecondEngine != null)
			{
				SecondEngine.enableEmission  =false;
				foreach (Transform child in SecondEngine.transform){
					child.GetComponent<ParticleSystem>().enableEmission = false;}
			}
			if (TurboSmoke != null)
			{
				TurboSmoke.minEmission = 20;
				TurboSmoke.maxEmission = 60;
			}
		
		}
	}//end OnTouchedScreenAccel
 	
	private void OnTouchedScreenFire(Notification note){
// Implelement when Player touches at left corner of screen to turn on both  
// combustion chambers
			BoolNotification boolNote = note as BoolNotification;
			if (boolNote.varBool)
			{
				LeftFire.enableEmission = true;
				ParticleSystem[] childs = LeftFire.GetComponentsInChildren<ParticleSystem>();
				foreach (ParticleSystem childParticle in childs){
					childParticle.enableEmission = (true);}
				RightFire.enableEmission = true;
				childs = RightFire.GetComponentsInChildren<ParticleSystem>();
				foreach (ParticleSystem childParticle in childs){
					childParticle.enableEmission=(true);}
			
				// Cannon positions are refreshed each shot because the bike has moved since Start
				// built the message.
				bulletMessageBullets.firstPoint = LeftFire.transform.position;
				bulletMessageBullets.secondPoint = RightFire.transform.position;
				NotificationCenter.defaultCenter.postNotification(bulletMessageBullets);
			}//end if true
			else
			{
				LeftFire.enableEmission = false;
				ParticleSystem[] childs = LeftFire.GetComponentsInChildren<ParticleSystem>();
				foreach (ParticleSystem childParticle in childs){
					childParticle.enableEmission = (false);}
				RightFire.enableEmission = false;
				childs = RightFire.GetComponentsInChildren<ParticleSystem>();
				foreach (ParticleSystem childParticle in childs){
					childParticle.enableEmission=(false);}
			}
	}//end OnTouchedScreenFire
	
	
	void OnCollisionEnter(Collision collision){
// Dectects collision of player entering and enemy entering
// used particle contact from collision system to calculated exact hit position of player 
		if (collision.gameObject.tag == "Enemy" && dead && !carDestroyed ){
			Destroyed(collision.gameObject);
		}//end internal explosion 
		else if (collision.gameObject.tag == "Enemy" && !carDestroyed) {
// sends damage player hit by enemy bike
			foreach (ContactPoint contact in collision.contacts){	    				   
	    		// Only the last contact point is kept as the hit position.
	    		hitPosition = contact.point;}
			receiveDamageParticle.varVector3= hitPosition;
			NotificationCenter.defaultCenter.postNotification(receiveDamageParticle); 
			
			// A negative dot of the contact normal with forward counts as a back hit; zero or
			// positive counts as side.
			float angle = Vector3.Dot(collision.contacts[0].normal, Vector3.forward);//the side to hit
			EnemyBehaviour enemy = collision.gameObject.GetComponent<EnemyBehaviour>();
			enemy.ForceSide();	// active side propeller :   if the enemy has hit the player				
		
			// Dead enemies still get ForceSide but deal no damage.
			if (!enemy.Dead){
		// if enemy is not dead when it hits player
		    	if (angle < 0 )  {						//internal explosion
		    		ReceiveDamage(DamageAmountBack, NotificationType.OnPlayerHitFromBack , collision.gameObject);
		    		collision.gameObject.GetComponent<EnemyBehaviour>().HitPlayer();
		    	}else {									// external explosion
		        	ReceiveDamage(DamageAmountSide, NotificationType.OnPlayerHitFromSide , collision.gameObject);
		    	}
			}
		}//end else if
	}//end OnCollisionEnter
	
	
	
	
	
	private void ReceiveDamage(int damage, NotificationType type, GameObject enemy){
//Function called from OnCollisionEnter(). It is letting know the player has received damage 
//from enemy and sends a message(which related to OnScreen Message area with two types of damage
// , (external : Orange) and (internal : red)), calculates player's life. 
		Instantiate(HitSoundPrefab, transform.position, transform.rotation);
		// Display player damage
		receiveHitMessage.varFloat = damage;
		receiveHitMessage.type = type;
		NotificationCenter.defaultCenter.postNotification(receiveHitMessage);
		
		PlayerLife -= damage;
		// Life can go below zero; zero or less marks dead and destroys the car and the colliding
		// enemy.
		if (PlayerLife <= 0) {
			dead = true; 
			Destroyed(enemy);
		} //end if
	}//end ReceiveDamage
	
	
	public void ReceiveDamageByBullet(float damage, Vector3 bulletPosition){
// Function called from bullet to damage player when bullet hits player.
// Two different damage messages are sent to calculat player's life.	
		PlayerLife -= damage;
		
		////Display player damage
		bulletDamageNotification.varVector3 = bulletPosition;
		NotificationCenter.defaultCenter.postNotification(bulletDamageNotification);
		
		receiveHitMessage.varFloat= damage; 
		receiveHitMessage.type=NotificationType.OnPlayerHitFromSide ;
		NotificationCenter.defaultCenter.postNotification(receiveHitMessage); 
		// when player's life is less than or equal to zero, calls Destoryed() with enemy.
		if (!carDestroyed && PlayerLife<=0){
			// Passes null so no enemy is destroyed along with the player.
			Destroyed(null);}
	}//end ReceiveDamageByBullet
	
	
	private void Destroyed(GameObject enemy) {
// Destroyed is called from either one of follwoings: PlayerControl.OnCollisionEnter(), ReceiveDamage, or ReceiveDamageByBullet.
// It triggers OnCarDestroyed() with notification, "OnCarDestroyed". deligate affects other scripts such as SceneGameplayBehavior and Camrea.
// It also resets other players'  gameobject componenets. 
		if (ShadowTexture){
			ShadowTexture.SetActive(false);}
		// Set first so later collisions and bullets in the same frame cannot destroy the car
		// twice.
		carDestroyed = true;
		if (OnCarDestroyed != null)
			OnCarDestroyed();
		
		if (Engine != null)
		{
			Engine.enableEmission = false;
			foreach (Transform child in Engine.transform)
				child.GetComponent<ParticleSystem>().enableEmission = false;
		}
		if (SecondEngine != null)
		{
			SecondEngine.enableEmission = false;
			foreach (Transform child in SecondEngine.transform)
				child.GetComponent<ParticleSystem>().enableEmission = false;
		}
		if (TurboSmoke != null)
		{
			TurboSmoke.minEmission = 20;
			TurboSmoke.maxEmission = 60;
		}
		
		if (enemy)
		{
			EnemyBehaviour enemyComp = enemy.GetComponent<EnemyBehaviour>();
			enemyComp.Destroyed();
		}

		
		if (PlayerExplodeWhenDead)
		{// when player internal emits explosion, roll roller coaster over
			transform.Rotate(Vector3.up, 0f, Space.Self);
			
			// The first assignment is overwritten at once; only Z position remains frozen so the
			// wreck tumbles sideways but stays on its track.
			PlayerRigidbody.constraints = RigidbodyConstraints.None;
			PlayerRigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
			PlayerRigidbody.useGravity = true;
			// Impulse of -10 to 10 sideways and 8 to 15 upward, applied at a random X offset of
			// -20 to 19 so it also spins.
			PlayerRigidbody.AddForceAtPosition(new Vector3(Random.Range(-10f, 10f), Random.Range(8f, 15f), 0), new Vector3(Random.Range(-20, 20), 0, 0), ForceMode.Impulse);	
			Fire.emit = true;
		}
		
		Instantiate(ExplosionPrefab, transform.position, transform.rotation);
		GetComponent<AudioSource>().Stop();
		
	
		
// Reset combustion chamber for left and right cannons
		if (LeftFire)
		{
			LeftFire.enableEmission = false;
	
			ParticleSystem[] childs = LeftFire.GetComponentsInChildren<ParticleSystem>();
			foreach (ParticleSystem childParticle in childs)
				childParticle.enableEmission = (false);
		}
		if (RightFire)
		{
			RightFire.enableEmission = false;
			ParticleSystem[] childs = RightFire.GetComponentsInChildren<ParticleSystem>();
			foreach (ParticleSystem childParticle in childs){
				childParticle.enableEmission=(false);
			}
		}
		
		// Let the rest of the game know that the player is dead!
		Notification note= new Notification(NotificationType.OnPlayerDestroyed);
		NotificationCenter.defaultCenter.postNotification(note);
	
	}//end Destroyed
		
	
	private void OnPressedPlayAgain(Notification note){
// Function called when Player presses play again button.
// It resets its rotat ing angles and positions and camera follower. 
// It triggers RestartEventHandler();
		carDestroyed = false;
		dead = false;
		// Collider is off until Update counts down the invulnerable period.
		transform.GetComponent<Collider>().enabled=false;
		restartCar = true;
		
		// Life resets to a fixed 100, not to the Inspector value.
		PlayerLife=100;
		// Freezing position and rotation undoes the free fall set up by Destroyed.
		PlayerRigidbody.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation ;
		transform.rotation = Quaternion.identity;
		transform.position = PlayerOriginPos;
		
		if (ShadowTexture){
			ShadowTexture.SetActive(true);}
		GetComponent<AudioSource>().Play();
		
		// Fire is used without a null check here, unlike the other effects.
		Fire.emit = false;
		StartCoroutine("Blink", INVULNERABLE_MAX_TIME);
	}//end OnPressedPlayAgain
		

	/// <summary>
	/// Toggles renderers and lens flares in 0.4 second cycles, off then on, until duration has
	/// passed; the last cycle may run past it by up to 0.4 seconds.
	/// </summary>
	private IEnumerator Blink(float duration){
// Coroutine is called from OnPressedPlayAgain(). 
// How player blinks and restarts driving is dealt with blink().
// It finds any Render-erring renderer,lensflare and render-erer off for blinking effect

		float endTime = (Time.time + duration);
		while (Time.time < endTime) {
		    // Fetched again each cycle so children added meanwhile are included.
		    Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
			for (int i = 0; i < renderers.Length; i++) {
		        renderers[i].enabled = (false);
		    }//end for
			
			LensFlare[] flares = gameObject.GetComponentsInChildren<LensFlare>();
			for (int i = 0; i < flares.Length; i++) {
		        flares[i].enabled = (false);
		    }//end for
			
		    yield return new WaitForSeconds (0.2f);
		
		    for (int i = 0; i < renderers.Length; i++) {
		        renderers[i].enabled = (true);
		    }//end for
		
			//blink flare when hit
			for (int i = 0; i < flares.Length; i++) {
		        flares[i].enabled =(true);
		    }//end for
		    yield return new WaitForSeconds (0.2f);
		}//end while
	
	}//end Blink

}//end PlayControls() class

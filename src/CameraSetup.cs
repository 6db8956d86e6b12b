/*
 * Builds a match from the shared settings.selections. Awake locks the screen to landscape,
 * letterboxes or pillarboxes the camera to 16:10, instantiates the chosen level, and puts its four
 * named spawn children into both its own spawnPoints list and the tagged SpawnPointsManager.
 * SpawnCharacters uses that list, so it has to run after Awake. It creates each selected player,
 * binds it to screen-corner buttons, and starts the round sound. The corner handlers forward press
 * messages to whatever objects the corner fields hold. The bulletTimePhase string drives the
 * timeScale ramps in FixedUpdate. EndMatch runs its body once, shutting down players and buttons
 * and showing the end screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class CameraSetup : MonoBehaviour {

	public GameObject endScreen;

	public GameObject transition;

	private GameObject level;

	public GameObject P1prefab;
	public GameObject P2prefab;
	public GameObject P3prefab;
	public GameObject P4prefab;

	public GameObject candyPrefab;

	public GameObject P1;
	public GameObject P2;
	public GameObject P3;
	public GameObject P4;

	public Sprite p1Spr;
	public Sprite p2Spr;
	public Sprite p3Spr;
	public Sprite p4Spr;

	public GameObject leftDownCorner;
	public GameObject rightDownCorner;
	public GameObject leftUpCorner;
	public GameObject rightUpCorner;

	private Vector3 P1buttonPosition;
	private Vector3 P2buttonPosition;
	private Vector3 P3buttonPosition;
	private Vector3 P4buttonPosition;

	public GameObject P1button;
	public GameObject P2button;
	public GameObject P3button;
	public GameObject P4button;

	public GameObject whiteBelt;
	public GameObject yellowBelt;
	public GameObject greenBelt;
	public GameObject blueBelt;
	public GameObject redBelt;

	public GameObject glow;

	public Material noTeamsGlow;
	public Material team1Glow;
	public Material team2Glow;
	
	public AudioClip clang;
	public AudioClip[] gong;
	public AudioClip[] playerSounds;
	public AudioClip whistle;
	public AudioClip respawn;
	public AudioClip wuwuzela;
	public AudioClip crowd;
	public AudioClip outOfViewSound;
	public AudioClip crunch;
	public AudioSource bg;

	public List<GameObject> spawnPoints = new List<GameObject>();

	/// <summary>
	/// Three states: "" means idle, "SlowDown" lowers timeScale towards 0.4, and "SpeedUp" raises
	/// it back to 1 and then returns to "". BulletTime and EndBulletTime only start a ramp from "".
	/// </summary>
	public string bulletTimePhase = "";

	public AudioClip[] swordSounds = new AudioClip[4];
	public AudioClip[] hitSounds = new AudioClip[3];
	public AudioClip[] deathSounds = new AudioClip[4];
	public AudioClip[] batSounds = new AudioClip[4];
	public AudioClip[] jumpSounds = new AudioClip[3];
	public AudioClip[] trampolineSounds = new AudioClip[2];

	/// <summary>
	/// Set on the first EndMatch call, so later calls do nothing.
	/// </summary>
	private bool matchEnded = false;

	public GameObject leftRotator;
	public GameObject rightRotator;

	// beltie-testiin

	public Transform whiteBeltGm;
	public Transform yellowBeltGm;
	public Transform greenBeltGm;
	public Transform blueBeltGm;
	public Transform redBeltGm;
	public Transform blackBeltGm;

	public Image leftDarkP1;
	public Image rightDarkP1;
	public Image leftDarkP2;
	public Image rightDarkP2;
	public Image leftDarkP3;
	public Image rightDarkP3;
	public Image leftDarkP4;
	public Image rightDarkP4;

	void Awake(){
		// Defaults are built only when no earlier scene filled settings.selections. After that, a
		// level is loaded by name from Resources, and only for the three listed mode strings.
		if(settings.selections == null){
			settings.selections = new settings.Selections();
			if(settings.selections.gameMode == "duel"){
				settings.selections.level = Resources.Load("duel_level_2") as GameObject; // toimii!
			}
			if(settings.selections.gameMode == "soccer"){
				settings.selections.level = Resources.Load("soccer_level_1")as GameObject; // toimii!
			}
			if(settings.selections.gameMode == "candy"){
				settings.selections.level = Resources.Load("duel_level_2") as GameObject;   //jostain syystä pitanyt vaihtaa muokkain bugin takia ja unity crashes usein
			}
		}
		// Turns off physics contacts between these named layer pairs for the whole scene, not just
		// for this object.
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("hand"),LayerMask.NameToLayer("floor"), true);
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("wall"),LayerMask.NameToLayer("ball"), true);

		Screen.orientation = ScreenOrientation.LandscapeLeft;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;

		//NÄYTÖN SKAALAUS
		float targetAspect = 16.0f/ 10.0f;
		// Compares the window aspect with 16:10. At 1920x1080, 1.778 / 1.6 gives 1.111, which
		// takes the else branch. At 1024x768, 1.333 / 1.6 gives 0.833, which takes the first
		// branch.
		float windowaspect = (float)Screen.width / (float)Screen.height;
		float scaleheight = windowaspect / targetAspect;
		
		Camera camera = GetComponent<Camera>();
		// The editor-placed local positions of the four corner buttons are recorded before
		// anything moves, so GetPosition can put a button back on a corner's recorded spot.
		P1buttonPosition = P1button.GetComponent<RectTransform>().localPosition;
		P2buttonPosition = P2button.GetComponent<RectTransform>().localPosition;
		P3buttonPosition = P3button.GetComponent<RectTransform>().localPosition;
		P4buttonPosition = P4button.GetComponent<RectTransform>().localPosition;

		// The window is taller than 16:10, so the full width is kept and bands appear top and
		// bottom. At 0.833 the height is 0.833 and the rect starts at y = 0.083.
		if(scaleheight < 1.0f){
			Rect rect = camera.rect;
			
			rect.width = 1.0f;
			rect.height = scaleheight;
			rect.x = 0;
			rect.y = (1.0f - scaleheight) / 2.0f;
			
			camera.rect = rect;
		}
		
		else
		{
			// The window is wider than 16:10, so bands appear left and right. At 1.111 the width
			// is 0.9 and x is 0.05.
			float scalewidth = 1.0f / scaleheight;
			
			Rect rect = camera.rect;
			
			rect.width = scalewidth;
			rect.height = 1.0f;
			rect.x = (1.0f - scalewidth) / 2.0f;
			rect.y = 0;
			
			camera.rect = rect;
		}
		
		// The level prefab is placed at z = 90. Every spawn position read below comes from this
		// instance.
		level = Instantiate(settings.selections.level,new Vector3(0,0,90), Quaternion.identity) as GameObject;

		// All four children must exist by these exact names. A missing one makes the .gameObject
		// access throw, and the rest of Awake does not run.
		GameObject P1spawn = level.transform.FindChild("P1spawn").gameObject;
		GameObject P2spawn = level.transform.FindChild("P2spawn").gameObject;
		GameObject P3spawn = level.transform.FindChild("P3spawn").gameObject;
		GameObject P4spawn = level.transform.FindChild("P4spawn").gameObject;

		// The same four objects go into two lists. GetSpawnPoint removes entries only from the
		// local list, so the manager keeps all four.
		SpawnPointsManager spawnManager = GameObject.FindGameObjectWithTag("SpawnPointManager").GetComponent<SpawnPointsManager>();
		spawnPoints.Add(P1spawn);
		spawnManager.spawnPoints.Add(P1spawn);
		spawnPoints.Add(P2spawn);
		spawnManager.spawnPoints.Add(P2spawn);
		spawnPoints.Add(P3spawn);
		spawnManager.spawnPoints.Add(P3spawn);
		spawnPoints.Add(P4spawn);
		spawnManager.spawnPoints.Add(P4spawn);

		// Soccer and king get a looping crowd bed on the separate bg source. This keeps it apart
		// from the round sound that SpawnCharacters plays on this object's own source.
		if(settings.selections.gameMode == "soccer"||settings.selections.gameMode == "king"){
			bg.clip = crowd;
			bg.volume = 0.6f;
			bg.Play();
		}
	}

	/// <summary>
	/// Players are handled in order P1 to P4. In duel and candy each GetSpawnPoint call draws and
	/// removes a random point, so up to four players get distinct points. Each player faces y =
	/// -180, gets its two dark overlay Images, and is bound to its corners by SetButtonLogic.
	/// </summary>
	public void SpawnCharacters(){
		int playerNro = 0;

		if(settings.selections.P1selected){
			P1 = Instantiate(P1prefab,GetSpawnPoint(1),Quaternion.identity) as GameObject;
			P1.transform.eulerAngles = new Vector3(0,-180,0);
			P1.GetComponent<Controls5_twoButtonTest>().leftDark = leftDarkP1;
			P1.GetComponent<Controls5_twoButtonTest>().rightDark = rightDarkP1;
			SetButtonLogic(P1,1,p1Spr);
			playerNro = playerNro + 1;
		}
		
		if(settings.selections.P2selected){
			P2 = Instantiate(P2prefab,GetSpawnPoint(2),Quaternion.identity) as GameObject;
			P2.transform.eulerAngles = new Vector3(0,-180,0);
			P2.GetComponent<Controls5_twoButtonTest>().leftDark = leftDarkP2;
			P2.GetComponent<Controls5_twoButtonTest>().rightDark = rightDarkP2;
			SetButtonLogic(P2,2,p2Spr);
			playerNro = playerNro + 1;
		}
		
		if(settings.selections.P3selected){
			P3 = Instantiate(P3prefab,GetSpawnPoint(3),Quaternion.identity) as GameObject;
			P3.transform.eulerAngles = new Vector3(0,-180,0);
			P3.GetComponent<Controls5_twoButtonTest>().leftDark = leftDarkP3;
			P3.GetComponent<Controls5_twoButtonTest>().rightDark = rightDarkP3;
			SetButtonLogic(P3,3,p3Spr);
			playerNro = playerNro + 1;
		}
		
		if(settings.selections.P4selected){
			P4 = Instantiate(P4prefab,GetSpawnPoint(4),Quaternion.identity) as GameObject;
			P4.transform.eulerAngles = new Vector3(0,-180,0);
			P4.GetComponent<Controls5_twoButtonTest>().leftDark = leftDarkP4;
			P4.GetComponent<Controls5_twoButtonTest>().rightDark = rightDarkP4;
			SetButtonLogic(P4,4,p4Spr);
			playerNro = playerNro + 1;
		}

		if(settings.selections.gameMode == "candy"){
			// Candy mode adds two candyPrefab instances at the manager's AI spawn point. The
			// second is offset one unit along x.
			GameObject ai = Instantiate(candyPrefab, GameObject.FindGameObjectWithTag("SpawnPointManager").GetComponent<SpawnPointsManager>().GetAIspawnpoint() ,Quaternion.identity) as GameObject;
			ai.transform.eulerAngles = new Vector3(0,-180,0);
			GameObject ai2 = Instantiate(candyPrefab, GameObject.FindGameObjectWithTag("SpawnPointManager").GetComponent<SpawnPointsManager>().GetAIspawnpoint() + new Vector3(1,0,0) ,Quaternion.identity) as GameObject;
			ai2.transform.eulerAngles = new Vector3(0,-180,0);
		}

		// Soccer and king use the wuwuzela clip. If a tagged ball exists, it is made non-kinematic
		// and given a random push of up to 80 on x and y, plus a spin of up to 20 around z.
		if(settings.selections.gameMode == "soccer"||settings.selections.gameMode == "king"){
			audio.clip = wuwuzela;

			if(GameObject.FindGameObjectWithTag("Ball")){
				GameObject ball = GameObject.FindGameObjectWithTag("Ball");
				ball.rigidbody.isKinematic = false;
				ball.rigidbody.WakeUp();
				ball.transform.rigidbody.AddForce(new Vector3 ( Random.Range(-80f,80f), Random.Range(-80f,80f), 0 ));
				ball.transform.rigidbody.AddTorque(new Vector3 ( 0f, 0, Random.Range(-20f,20f)));
			}
		}else{
			// Any other mode picks a random gong clip; the integer Random.Range excludes
			// gong.Length, so every index is valid. gong must hold at least one clip.
			audio.clip = gong[Random.Range(0,gong.Length)];
		}

		// This check comes after spawning because SetButtonLogic sets the upper corner fields. A
		// rotator is hidden when its upper corner has no object, or on web and Linux players.
		if((leftUpCorner == null)||(Application.platform == RuntimePlatform.WindowsWebPlayer)||(Application.platform == RuntimePlatform.OSXWebPlayer)||(Application.platform == RuntimePlatform.LinuxPlayer)){
			leftRotator.SetActive(false);
		}
		if((rightUpCorner == null)||(Application.platform == RuntimePlatform.WindowsWebPlayer)||(Application.platform == RuntimePlatform.OSXWebPlayer)||(Application.platform == RuntimePlatform.LinuxPlayer)){
			rightRotator.SetActive(false);
		}

		audio.Play();
	}

	/// <summary>
	/// In duel and candy, a random entry is taken and removed from spawnPoints. Soccer and king use
	/// the fixed entry playerNro - 1, so P3 gets the third child. Any other mode returns the
	/// origin. A fifth draw in duel would index an empty list and throw.
	/// </summary>
	private Vector3 GetSpawnPoint(int playerNro){

		if(settings.selections.gameMode == "duel" || settings.selections.gameMode == "candy"){
			//random spawnpoint
			int rand = Random.Range(0, spawnPoints.Count);
			Vector3 temp = spawnPoints[rand].transform.position;
			spawnPoints.RemoveAt(rand);
			return temp;
		}else if(settings.selections.gameMode == "soccer"){
			return spawnPoints[playerNro-1].transform.position;
		}else if(settings.selections.gameMode == "king"){
			return spawnPoints[playerNro-1].transform.position;
		}else{
			return new Vector3(0,0,0);
		}
	}

	/// <summary>
	/// SendMessage calls the named method on the target's components. The P1 pair target the object
	/// stored for the lower-left corner, while the P2 to P4 pairs target the player objects
	/// directly.
	/// </summary>
	public void P1pressed(){
		leftDownCorner.SendMessage("pressed");
	}
	
	public void P1notpressed(){
		leftDownCorner.SendMessage("notpressed");
	}
	
	public void P2pressed(){
		P2.SendMessage("pressed");
	}
	
	public void P2notpressed(){
		P2.SendMessage("notpressed");
	}
	
	public void P3pressed(){
		P3.SendMessage("pressed");
	}
	
	public void P3notpressed(){
		P3.SendMessage("notpressed");
	}
	
	public void P4pressed(){
		P4.SendMessage("pressed");
	}
	
	public void P4notpressed(){
		P4.SendMessage("notpressed");
	}
	
	/// <summary>
	/// The numbered handlers serve two buttons per corner. They forward pressed1, notpressed1,
	/// pressed2 and notpressed2 to whichever player SetButtonLogic stored for that corner.
	/// </summary>
	public void P1_1pressed(){
		leftDownCorner.SendMessage("pressed1");
	}
	
	public void P1_1notpressed(){
		leftDownCorner.SendMessage("notpressed1");
	}
	
	public void P1_2pressed(){
		leftDownCorner.SendMessage("pressed2");
	}
	
	public void P1_2notpressed(){
		leftDownCorner.SendMessage("notpressed2");
	}
	
	public void P2_1pressed(){
		rightDownCorner.SendMessage("pressed1");
	}
	
	public void P2_1notpressed(){
		rightDownCorner.SendMessage("notpressed1");
	}
	
	public void P2_2pressed(){
		rightDownCorner.SendMessage("pressed2");
	}
	
	public void P2_2notpressed(){
		rightDownCorner.SendMessage("notpressed2");
	}
	
	public void P3_1pressed(){
		leftUpCorner.SendMessage("pressed1");
	}
	
	public void P3_1notpressed(){
		leftUpCorner.SendMessage("notpressed1");
	}
	
	public void P3_2pressed(){
		leftUpCorner.SendMessage("pressed2");
	}
	
	public void P3_2notpressed(){
		leftUpCorner.SendMessage("notpressed2");
	}
	
	public void P4_1pressed(){
		rightUpCorner.SendMessage("pressed1");
	}
	
	public void P4_1notpressed(){
		rightUpCorner.SendMessage("notpressed1");
	}
	
	public void P4_2pressed(){
		rightUpCorner.SendMessage("pressed2");
	}
	
	public void P4_2notpressed(){
		rightUpCorner.SendMessage("notpressed2");
	}

	/// <summary>
	/// A request made while a ramp is running is dropped. WaitForSeconds counts scaled time, so
	/// during slow motion the wait lasts longer in real time.
	/// </summary>
	public void BulletTime(float time){
		if(bulletTimePhase == ""){	
			bulletTimePhase = "SlowDown";
			StartCoroutine(BulletTimeCo(time));
		}
	}

	/// <summary>
	/// When idle, slow motion starts and the match ends after time. If a ramp is already running,
	/// the match ends at once.
	/// </summary>
	public void EndBulletTime(float time){
		if(bulletTimePhase == ""){
			bulletTimePhase = "SlowDown";
			StartCoroutine(EndBulletTimeCo(time));
		}else{
			EndMatch();
		}
	}

	private IEnumerator EndBulletTimeCo(float time){
		yield return new WaitForSeconds(time);
		bulletTimePhase = "SpeedUp";
		EndMatch();
	}

	/// <summary>
	/// Players are only deactivated, not destroyed, so their references stay valid for the end
	/// screen.
	/// </summary>
	public void EndMatch(){
		if(!matchEnded){
			Screen.showCursor = true;
			matchEnded = true;
			
			if (P1 != null){
				Camera.main.GetComponent<CameraSetup>().P1.SetActive(false);
			}		
			if (P2 != null){
				Camera.main.GetComponent<CameraSetup>().P2.SetActive(false);
			}
			if (P3 != null){
				Camera.main.GetComponent<CameraSetup>().P3.SetActive(false);
			}
			if (P4 != null){
				Camera.main.GetComponent<CameraSetup>().P4.SetActive(false);
			}
			// Replays this object's source with whatever clip SpawnCharacters assigned, either the
			// wuwuzela or the chosen gong.
			this.audio.Play();
			// Restores normal speed for good, since a match can end mid slow-motion with timeScale
			// near 0.4: at scale 1 the "SpeedUp" phase stays, so no slow-down runs or starts again.
			Time.timeScale = 1f;
			bulletTimePhase = "SpeedUp";
			// All four corner buttons are hidden whatever the player count, and the end screen is
			// then shown and set up.
			P1button.SetActive(false);
			P2button.SetActive(false);
			P3button.SetActive(false);
			P4button.SetActive(false);
			
			endScreen.SetActive(true);
			endScreen.audio.Play();
			endScreen.GetComponent<SetupEnd>().Setup();
			if(settings.selections.gameMode == "soccer"){ // palikka haihatellee jaloissa, poistetaan se pelin loputtua
				GameObject.FindGameObjectWithTag("Ball").SetActive(false);
			}
		}
	}

	private IEnumerator BulletTimeCo(float time){
		yield return new WaitForSeconds(time);
		bulletTimePhase = "SpeedUp";
	}

	/// <summary>
	/// Each physics step moves timeScale by 0.02. Going from 1 down to the 0.4 floor, or back up,
	/// takes about 30 steps. The phase returns to "" only once 1 is reached.
	/// </summary>
	void FixedUpdate () {
		if(bulletTimePhase == "SpeedUp" && Time.timeScale < 1){
			Time.timeScale += 0.02f;
			if(Time.timeScale >= 1){
				bulletTimePhase = "";
			}
		}

		if(bulletTimePhase == "SlowDown" && Time.timeScale > 0.4f){
			Time.timeScale -= 0.02f;
		}

	}

	/// <summary>
	/// Each corner is checked independently. A player mapped to a corner gets that corner's anchor
	/// and recorded position, and the upper corners are tilted by 25 degrees. Rotate adds to the
	/// current rotation, so a second call tilts the button again.
	/// </summary>
	void GetPosition(GameObject button, int playerNro){
		//NAPPIEN SIJAINTI
		if(settings.selections.leftDownCorner == playerNro){
			button.GetComponent<RectTransform>().anchorMax = new Vector2(0,0);
			button.GetComponent<RectTransform>().anchorMin = new Vector2(0,0);
			button.GetComponent<RectTransform>().localPosition = P1buttonPosition;
		}
		if(settings.selections.rightDownCorner == playerNro){
			button.GetComponent<RectTransform>().anchorMax = new Vector2(1,0);
			button.GetComponent<RectTransform>().anchorMin = new Vector2(1,0);
			button.GetComponent<RectTransform>().localPosition = P2buttonPosition;
		}
		if(settings.selections.leftUpCorner == playerNro){
			button.GetComponent<RectTransform>().anchorMax = new Vector2(0,1);
			button.GetComponent<RectTransform>().anchorMin = new Vector2(0,1);
			button.GetComponent<RectTransform>().localPosition = P3buttonPosition;
			button.GetComponent<RectTransform>().Rotate(new Vector3(0,0,-25));
		}
		if(settings.selections.rightUpCorner == playerNro){
			button.GetComponent<RectTransform>().anchorMax = new Vector2(1,1);
			button.GetComponent<RectTransform>().anchorMin = new Vector2(1,1);
			button.GetComponent<RectTransform>().localPosition = P4buttonPosition;
			button.GetComponent<RectTransform>().Rotate(new Vector3(0,0,25));
		}
	}

	/// <summary>
	/// For each corner the player number occupies, this shows that corner's button with the
	/// player's sprite and stores the player in the corner field the press handlers use. A corner
	/// with no match keeps its previous value, and that value decides the rotator check in
	/// SpawnCharacters.
	/// </summary>
	void SetButtonLogic(GameObject g , int nro,Sprite spr){
		if(settings.selections.leftDownCorner == nro){
			P1button.SetActive(true);
			P1button.GetComponent<Image>().sprite = spr;
			leftDownCorner = g;
		}
		if(settings.selections.leftUpCorner == nro){
			P3button.SetActive(true);
			P3button.GetComponent<Image>().sprite = spr;
			leftUpCorner = g;
		}
		if(settings.selections.rightDownCorner == nro){
			P2button.SetActive(true);
			P2button.GetComponent<Image>().sprite = spr;
			rightDownCorner = g;
		}
		if(settings.selections.rightUpCorner == nro){
			P4button.SetActive(true);
			P4button.GetComponent<Image>().sprite = spr;
			rightUpCorner = g;
		}
	}
}

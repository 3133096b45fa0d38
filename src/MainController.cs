/*
 * Drives a scripted VR horror sequence as one chain of coroutines. Start sets up linear fog and
 * clears the two subtitle Text fields, then StartExperience runs RunEvent1 through RunEvent7
 * strictly in order, each one starting only after the previous finishes. Inside the events, timed
 * waits alternate with gaze checks that poll vrHead's Euler angles every frame until the player
 * looks into a yaw (sometimes also pitch) window or a timeout passes. The timeout lives in the
 * shared IsCount/WaitSec pair: Update advances it, IsContinue arms and tests it, and StopCount
 * clears it after every gaze loop. Along the way the events trigger light flashes, audio, animator
 * parameters, subtitles from the paired ChStr/EnStr arrays and VrMask fades, and the sequence ends
 * by loading scene "02".
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class MainController : MonoBehaviour {

	/// <summary>
	/// Only its world rotation is read, by every gaze loop; eulerAngles.y is compared against
	/// windows in the range [0,360).
	/// </summary>
	public Transform vrHead;
	public Transform door1;
	public Transform door2;
	public Transform door3;
	public Transform lamp1;
	public Transform lamp2;
	public Transform lamp3;
	public Transform Light1;
	public Transform Light2;
	/// <summary>
	/// RunEvent3 activates every entry, and RunEvent4 later deactivates only element 0, so the
	/// array needs at least one element.
	/// </summary>
	public ParticleSystem[] particles;
	/// <summary>
	/// 四个相框
	/// </summary>
	public MeshRenderer xiangkuang1;
	public MeshRenderer xiangkuang2;
	public MeshRenderer xiangkuang3;
	public MeshRenderer xiangkuang4;

	public Texture2D xiangkuang_none;

	public Texture2D xiangkuang1_jiangshi;
	public Texture2D xiangkuang2_jiangshi;
	public Texture2D xiangkuang3_jiangshi;
	public Texture2D xiangkuang4_jiangshi;


	public Transform walkSound;
	public Transform cangying;
	public Animator tvAnim;
	public Transform tvGhost;//TV内的鬼
	public Transform tvGhost2;//大型的女鬼
	public Texture2D tvGhostTexture;

	public Transform nurse1Object;
	public Transform nurse2Object;
	public Transform bedObject;
	public Transform nurse2Light;//护士2的灯光
	/// <summary>
	/// 闪电声音
	/// </summary>
	public AudioSource SparkLight;

	public AudioSource BG1,BG2,BG3,BG4,Voice;
	public AudioClip[] VoiceClip;
	/// <summary>
	/// ChStr and EnStr are indexed together with indices 0 to 5, so both arrays need at least six
	/// entries or the events throw IndexOutOfRangeException.
	/// </summary>
	public string[] ChStr;
	public string[] EnStr;
	public Text ChStrSource;
	public Text EnStrSource;

	public Transform Zombie;//僵尸
	public Transform Dog;

	public AudioClip DogFightVoice;
	public AudioClip DogDie;
	public AudioClip heartbeat;
	public AudioClip BloodDievoice;//喷血音效
	public AudioSource EndBgm;

	/// <summary>
	/// IsCount and WaitSec form a single shared timeout. Only one gaze loop may use it at a time,
	/// which holds because the events run one after another.
	/// </summary>
	private bool IsCount = false;
	private float WaitSec = 0f;

	// Use this for initialization
	void Start () {
		Init();
		StartCoroutine(StartExperience());
	}

	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			Application.Quit();
		}
		// WaitSec only accumulates while a gaze wait is armed by IsContinue(float); StopCount()
		// disarms it and resets it to zero.
		if(IsCount){
			WaitSec+=Time.deltaTime;
		}
	}


	/// <summary>
	/// 闪电
	/// </summary>
	/// <returns>The spark.</returns>
	IEnumerator Spark ()
	{
		// Gives three on/off flashes of both lights, 0.03 s per step, about 0.15 s in all plus
		// frame latency. The sound plays on the second flash.
		Light1.gameObject.SetActive (true);
		Light2.gameObject.SetActive (true);
		yield return new WaitForSeconds (0.03f);
		Light1.gameObject.SetActive (false);
		Light2.gameObject.SetActive (false);
		yield return new WaitForSeconds (0.03f);
		Light1.gameObject.SetActive (true);
		Light2.gameObject.SetActive (true);
		SparkLight.Play ();
		yield return new WaitForSeconds (0.03f);
		Light1.gameObject.SetActive (false);
		Light2.gameObject.SetActive (false);
		yield return new WaitForSeconds (0.03f);
		Light1.gameObject.SetActive (true);
		Light2.gameObject.SetActive (true);
		yield return new WaitForSeconds (0.03f);
		Light1.gameObject.SetActive (false);
		Light2.gameObject.SetActive (false);
	}

	public void Restart(){
		// Reloads whichever scene is currently loaded, which restarts the sequence through Start.
		Application.LoadLevel (Application.loadedLevelName);
	}

	#region 初始化
	void Init(){
		SoundManager.PlayEnvironmentMusic ("背景音乐", SoundDirection.Center);
		VrMask.Instance.MaskValue=1f;
		RenderSettings.fog = true;
		RenderSettings.fogMode = FogMode.Linear;
		// With linear fog running from 0 to 1.6 units, almost everything is hidden until the
		// VrMask fog calls in RunEvent2 change it.
		RenderSettings.fogStartDistance = 0;
		RenderSettings.fogEndDistance = 1.6f;
		ChStrSource.text = string.Empty;
		EnStrSource.text = string.Empty;
	}
	#endregion

	#region 开始体验
	IEnumerator StartExperience(){
		// Each yield on StartCoroutine suspends this coroutine until the child event ends, which
		// keeps the acts strictly sequential.
		yield return StartCoroutine(RunEvent1());
		yield return StartCoroutine(RunEvent2());
		yield return StartCoroutine(RunEvent3());
		yield return StartCoroutine(RunEvent4());
		yield return StartCoroutine(RunEvent5());
		yield return StartCoroutine(RunEvent6());
		yield return StartCoroutine(RunEvent7());
	}
	#endregion

	IEnumerator RunEvent1(){
		// Yields a single end-of-frame and does nothing else.
		yield return new WaitForEndOfFrame ();
	}
	IEnumerator RunEvent2(){
		/**********第一幕*************/
		///淡入
		yield return StartCoroutine(VrMask.Instance.FadeIn(2f));
		ChStrSource.text = ChStr[0];
		EnStrSource.text = EnStr[0];
		ChStrSource.color = Color.white;
		EnStrSource.color = Color.white;
		yield return new WaitForSeconds (3f);
		ChStrSource.text = string.Empty;
		EnStrSource.text = string.Empty;
		//起雾
		StartCoroutine(VrMask.Instance.FogFadeTo(3f,0f,1f));

		//别人角度吓人
		Zombie.GetComponent<Animator> ().SetInteger ("state", 1);
		yield return new WaitForSeconds(2f);
		ChStrSource.text = ChStr[1];
		EnStrSource.text = EnStr[1];
		ChStrSource.color = Color.red;
		EnStrSource.color = Color.red;
		yield return new WaitForSeconds (2f);
		ChStrSource.text = string.Empty;
		EnStrSource.text = string.Empty;
		ChStrSource.text = ChStr[2];
		EnStrSource.text = EnStr[2];
		ChStrSource.color = Color.white;
		EnStrSource.color = Color.white;
		yield return new WaitForSeconds (2f);
		ChStrSource.text = string.Empty;
		EnStrSource.text = string.Empty;

		//僵尸走向我们
		yield return new WaitForSeconds(1f);
		Zombie.GetComponent<Animator> ().SetInteger ("state", 2);
		yield return new WaitForSeconds(1.3f);
		// Turns on the Animator on the zombie's parent, so the parent's animation runs on top of
		// the zombie's own state 2.
		Zombie.parent.GetComponent<Animator> ().enabled = true;
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(VrMask.Instance.FogFadeTo(60f,0f,7f,Ease.InOutExpo));
		ChStrSource.text = ChStr[3];
		EnStrSource.text = EnStr[3];
		ChStrSource.color = Color.white;
		EnStrSource.color = Color.white;
		yield return new WaitForSeconds (1.5f);
		ChStrSource.text = string.Empty;
		EnStrSource.text = string.Empty;
		// This fade runs concurrently; only the FogFadeTo on the next line is awaited, so the
		// event ends after about 5 s even if the fade is still going.
		StartCoroutine(VrMask.Instance.FadeTo (0.55f, 4f,Ease.InOutCubic,false,null));
		yield return StartCoroutine(VrMask.Instance.FogFadeTo(80f,0f,5f));
		yield return new WaitForEndOfFrame ();
	}
	IEnumerator RunEvent3(){
		/********第二幕*********/
		Debug.Log ("RunEvent3");
		yield return new WaitForSeconds (3f);
		// The parent, and with it the zombie, is hidden before the gaze check below.
		Zombie.parent.gameObject.SetActive (false);

		//判断人物是否看到僵尸
		while (vrHead.rotation.eulerAngles.y < 240 || vrHead.rotation.eulerAngles.y > 300) {
			if(IsContinue(5f))
				break;
			yield return new WaitForEndOfFrame ();
		}
		// Clears the counter so the next gaze loop starts from zero. Without this, IsCount would
		// stay true and the next IsContinue would break at once on the stale WaitSec.
		StopCount ();
		xiangkuang1.material.mainTexture = xiangkuang_none;

		//相框切换继续吓人
		yield return new WaitForSeconds (3f);
		//暗示继续看门口
		while (vrHead.rotation.eulerAngles.y < 160 || vrHead.rotation.eulerAngles.y > 200) {
			if(IsContinue(5f))
				break;
			yield return new WaitForEndOfFrame ();
		}
		StopCount ();
		// Awaited, so the flash finishes before the music and the four texture swaps.
		yield return StartCoroutine (Spark ());
		//播放bgm
		BG1.Play();
		xiangkuang2.material.mainTexture = xiangkuang2_jiangshi;
		xiangkuang4.material.mainTexture = xiangkuang4_jiangshi;
		xiangkuang1.material.mainTexture = xiangkuang1_jiangshi;
		xiangkuang3.material.mainTexture = xiangkuang3_jiangshi;
		yield return new WaitForSeconds (6f);
		door2.GetComponent<Animator> ().SetBool ("open",true);
		// GetComponentsInChildren includes door2's own Transform at index 0, so index 1 is the
		// first descendant. That descendant must carry the AudioSource.
		door2.GetComponentsInChildren<Transform> () [1].GetComponent<AudioSource> ().Play ();
		yield return new WaitForSeconds (19f);
		lamp2.GetComponent<Animator> ().SetBool ("shake",true);
		lamp3.GetComponent<Animator> ().SetBool ("shake",true);
		lamp1.GetComponent<Animator> ().SetBool ("shake",true);
		lamp2.GetComponent<AudioSource> ().Play ();
		// Not awaited: the flash overlaps the particle activation and the sounds that follow.
		StartCoroutine (Spark ());
		foreach (ParticleSystem ps in particles) {
			ps.gameObject.SetActive (true);
		}
		SoundManager.PlaySfx ("亡灵哭喊声音");

		BG2.Play ();
		yield return new WaitForSeconds (1f);
		lamp3.GetComponent<AudioSource> ().Play ();

	}
	IEnumerator RunEvent4(){
		/********第三幕*********/
		Debug.Log ("RunEvent4");
		yield return new WaitForSeconds (4f);
		door1.GetComponent<Animator> ().enabled = true;
		door1.GetComponent<AudioSource> ().Play ();
		yield return new WaitForSeconds (6f);
		cangying.gameObject.SetActive (true);
		yield return new WaitForSeconds (5f);
		yield return StartCoroutine (VrMask.Instance.FadeTo (0.6f, 2f, Ease.InOutCubic, false, null));
		// Only the first particle system is turned off; the rest stay active from RunEvent3.
		particles [0].gameObject.SetActive (false);
	}
	IEnumerator RunEvent5(){
		/********第四幕*********/
		Debug.Log ("RunEvent5");
		walkSound.GetComponent<AudioSource> ().Play ();
		yield return new WaitForSeconds (4f);
		// DOFade returns at once, so the volume fade to 0.3 over 2 s overlaps the steps below.
		cangying.GetComponent<AudioSource> ().DOFade (0.3f, 2f);
		cangying.GetComponent<ParticleSystem> ().maxParticles=100;
		tvAnim.enabled = true;
		tvAnim.GetComponent<AudioSource> ().Play ();
		StartCoroutine(VrMask.Instance.FogFadeTo(4.5f,-2f,1f));
		// A 0.1 s fade started without waiting, at the same moment as the fog change above.
		StartCoroutine(VrMask.Instance.FadeTo(0f,0.1f, Ease.InOutCubic,false,null));
		tvAnim.GetComponent<Animator> ().SetBool ("help", true);
		yield return new WaitForSeconds (0.5f);

		//暗示看角落
		while (vrHead.rotation.eulerAngles.y < 170 || vrHead.rotation.eulerAngles.y  > 210 || vrHead.rotation.eulerAngles.x < 10 || vrHead.rotation.eulerAngles.x > 34) {
			if(IsContinue(3f))
				break;
			yield return new WaitForEndOfFrame ();
		}
		StopCount ();
		tvGhost.gameObject.SetActive (true);//显示TV内的鬼
		// Stops new particles; particles already emitted live out their lifetime.
		cangying.GetComponent<ParticleSystem> ().enableEmission=false;
		//苍蝇声音变小消失
		yield return cangying.GetComponent<AudioSource> ().DOFade (0f, 1f).WaitForCompletion ();
		cangying.gameObject.SetActive (false);
		yield return new WaitForSeconds (1.5f);

		//暗示TV
		while (vrHead.rotation.eulerAngles.y < 170 || vrHead.rotation.eulerAngles.y  > 210 || vrHead.rotation.eulerAngles.x < 10 || vrHead.rotation.eulerAngles.x > 34) {
			// Same view window as before, but the player gets up to 30 s to look.
			if(IsContinue(30f))
				break;
			yield return new WaitForEndOfFrame ();
		}
		StopCount ();
		tvGhost.GetComponent<MeshRenderer> ().material.mainTexture=tvGhostTexture;
		tvGhost2.gameObject.SetActive (true);
		// Moves tvGhost2 to a fixed world position over 0.5 s; the move is not awaited.
		tvGhost2.DOMove (new Vector3 (-0.7852393f, 1.666965f, 0.680233f), 0.5f);

		SoundManager.PlaySfx ("女鬼出现");
		StartCoroutine(VrMask.Instance.FadeTo (0.6f, 0.1f, Ease.InOutCubic, false, null));
		StartCoroutine(VrMask.Instance.FogFadeTo(80f,0f,0.1f));
		yield return new WaitForSeconds (1f);
		BG3.Play ();
		// The TV audio keeps playing at 0.1 volume rather than stopping.
		tvAnim.GetComponent<AudioSource> ().volume = 0.1f;
		tvGhost.gameObject.SetActive (false);
		tvGhost2.gameObject.SetActive (false);

		yield return StartCoroutine(VrMask.Instance.FadeTo (0.6f, 5f, Ease.InOutCubic, false, null));
		yield return new WaitForSeconds (3f);
	}

	IEnumerator RunEvent6(){
		/********第五幕*********/
		Debug.Log ("RunEvent6");
		yield return new WaitForEndOfFrame ();
		door3.GetComponent<Animator> ().SetBool ("open", true);
		door3.GetComponent<AudioSource> ().Play ();
		yield return new WaitForSeconds (4f);
		//十秒钟内，看相反的方向，门吱呀一声一下关上。
		while (vrHead.rotation.eulerAngles.y>180 && vrHead.rotation.eulerAngles.y<360) {
			if(IsContinue(10f))
				break;
			yield return new WaitForEndOfFrame ();
		}
		StopCount ();
		SoundManager.PlaySfx ("巨响");
		//淡紫色视野，像是素描画的感觉
		yield return  StartCoroutine(VrMask.Instance.FadeTo (0.6f, 1f, Ease.InOutCubic, false, null));
		//护士1出现
		nurse1Object.gameObject.SetActive (true);
		//暗示左边
		while (vrHead.rotation.eulerAngles.y < 250 || vrHead.rotation.eulerAngles.y  > 300) {
			if(IsContinue(5f))
				break;
			yield return new WaitForEndOfFrame ();
		}
		StopCount ();
		yield return new WaitForSeconds (2f);
		nurse1Object.GetComponent<Animator> ().SetInteger ("state",1);//护士1开始走动
		yield return new WaitForSeconds (4f);
		nurse1Object.GetComponent<Animator> ().SetInteger ("state",2);//护士1开始跑步
		// Snaps the position directly while the Animator switches to state 2; there is no tween
		// here.
		nurse1Object.position=new Vector3(-1.5f, -0.29f, 0f);//走动
		// Turns off looping so the current clip stops at its end instead of repeating.
		nurse1Object.GetComponent<AudioSource> ().loop = false;//将尖叫循环关闭
		SoundManager.PlayObjectSound ( nurse1Object.gameObject, "护士1攻击尖叫");
		yield return new WaitForSeconds (2f);
		yield return StartCoroutine (Spark ());
		//强烈闪光灯，看到护士1的脸变得像素不清
		yield return StartCoroutine(VrMask.Instance.FadeTo (1f, 0.1f, Ease.InOutCubic, false, null));
		yield return new WaitForSeconds (1f);
		nurse1Object.gameObject.SetActive (false);//护士1消失
		BG4.Play ();
		yield return new WaitForSeconds (1f);
		yield return StartCoroutine(VrMask.Instance.FadeTo (0.6f, 3f, Ease.InOutCubic, false, null));
	}

	IEnumerator RunEvent7(){
		/********第六幕*********/
		Debug.Log ("RunEvent7");
		yield return new WaitForSeconds (3f);
		walkSound.GetComponent<AudioSource> ().Play ();
		yield return new WaitForSeconds (6f);
		//暗示看另一半
		while (vrHead.rotation.eulerAngles.y < 220 || vrHead.rotation.eulerAngles.y > 320) {
			if(IsContinue(5f))
				break;
			yield return new WaitForEndOfFrame ();
		}
		StopCount ();
		// Replaces BG3's clip, which has been playing since RunEvent5; Play restarts BG3 from the
		// start with the new clip.
		BG3.clip = heartbeat;
		BG3.Play ();
		bedObject.GetComponent<Animator> ().SetBool ("run", true);
		bedObject.GetComponent<AudioSource> ().Play ();

		StartCoroutine(VrMask.Instance.FadeTo (0.6f, 1f, Ease.InOutCubic, false, null));
		yield return new WaitForSeconds (20f);


		//暗示继续指向另一边
		while (vrHead.rotation.eulerAngles.y < 220 || vrHead.rotation.eulerAngles.y > 320) {
			if(IsContinue(5f))
				break;
			yield return new WaitForEndOfFrame ();
		}
		StopCount ();
		nurse2Object.gameObject.SetActive (true);//护士2出现
		//暗示向后看
		while (vrHead.rotation.eulerAngles.y > 20 || vrHead.rotation.eulerAngles.y < 0) {
			if(IsContinue(30f))
				break;
			yield return new WaitForEndOfFrame ();
		}
		StopCount ();
		nurse2Object.GetComponent<AudioSource> ().loop = false;//护士2开始攻击玩家
		// Swaps the clip on the same AudioSource and plays it once, since loop was just cleared.
		nurse2Object.GetComponent<AudioSource> ().clip = BloodDievoice;
		nurse2Object.GetComponent<AudioSource> ().Play ();
		nurse2Object.GetComponent<Animator> ().enabled = true;
		Dog.gameObject.SetActive (true);
		Dog.GetComponent<AudioSource> ().Play ();
		yield return new WaitForSeconds (2f);
		yield return StartCoroutine (Spark ());
		nurse2Object.gameObject.SetActive (false);
		//暗示玩家看着狗
		while (vrHead.rotation.eulerAngles.y < 255 || vrHead.rotation.eulerAngles.y > 285) {
			if(IsContinue(5f))
				break;
			yield return new WaitForEndOfFrame ();
		}
		StopCount ();
		// The dog's single AudioSource is reused for three clips in turn. Each clip assignment
		// followed by Play cuts off the previous sound, so DogFightVoice gets 1 s before DogDie
		// replaces it.
		Dog.GetComponent<AudioSource> ().clip = DogFightVoice;
		Dog.GetComponent<AudioSource> ().loop = false;
		Dog.GetComponent<AudioSource> ().Play ();
		Dog.GetComponent<Animator> ().enabled = true;//狗扑向玩家
		yield return new WaitForSeconds (1f);
		Dog.GetComponent<AudioSource> ().clip = DogDie;
		Dog.GetComponent<AudioSource> ().loop = false;
		Dog.GetComponent<AudioSource> ().Play ();
		// The 0.1 s fade and the 1.5 s fog change both run without waiting, covered by the 4 s
		// wait below.
		StartCoroutine(VrMask.Instance.FadeTo (0f,0.1f, Ease.InOutCubic, false, null));//闪黑
		StartCoroutine(VrMask.Instance.FogFadeTo(0f,-100f,1.5f));
		yield return new WaitForSeconds (4f);
		Dog.gameObject.SetActive (false);
		bedObject.gameObject.SetActive (false);
		ChStrSource.text = ChStr[4];
		EnStrSource.text = EnStr[4];
		ChStrSource.color = Color.red;
		EnStrSource.color = Color.red;
		yield return new WaitForSeconds (4.5f);
		ChStrSource.text = string.Empty;
		EnStrSource.text = string.Empty;
		ChStrSource.text = ChStr[5];
		EnStrSource.text = EnStr[5];
		ChStrSource.color = Color.white;
		EnStrSource.color = Color.white;
		yield return new WaitForSeconds (2f);
		ChStrSource.text = string.Empty;
		EnStrSource.text = string.Empty;
		//所有声音淡出
		AudioSource[] AllAudio = FindObjectsOfType<AudioSource> ();
		for (int i = 0; i < AllAudio.Length; i++) {
			if (AllAudio [i].gameObject.name!="EndBgm") {
				AllAudio [i].DOFade (0f, 2f);
			}
		}
		yield return new WaitForSeconds (2f);
		ChStrSource.text = string.Empty;
		EnStrSource.text = string.Empty;
		EndBgm.Play ();
		// Only the Chinese subtitle field receives this line; the English field stays empty.
		ChStrSource.text ="To be continued . . .";
		yield return new WaitForSeconds (2f);
		yield return  StartCoroutine(VrMask.Instance.FadeTo (1, 2f, Ease.InOutCubic, false, null));
		// Loads scene "02" after the awaited 2 s fade.
		Application.LoadLevel ("02");
	}

	#region  计时器
	void OnDisable(){
		
	}
	/// <summary>
	/// 判断是否继续执行
	/// </summary>
	/// <returns><c>true</c> 继续执行 , <c>false</c> 停止执行.</returns>
	/// <param name="s">需要等待的时间.</param>
	private bool IsContinue(float s){
		// Returns false on the call that arms the counter. After that it returns true only when
		// WaitSec is strictly greater than s. For example, with s = 5 and WaitSec = 5.0 the result
		// is still false.
		if (IsCount) {
			if (s < WaitSec)
				return true;
			else
				return false;
		} else {
			IsCount = true;
			return false;
		}
	}
	/// <summary>
	/// 终止计数器
	/// </summary>
	private void StopCount(){
		// Disarms the counter and resets WaitSec, so the next IsContinue call re-arms it from
		// zero.
		IsCount = false;
		WaitSec = 0f;
	}
	#endregion

	/// <summary>
	/// TV内的鬼的方法
	/// </summary>
	/// <returns>The t vghost loop.</returns>
	IEnumerator SetTVGhostLoop(){
		// The int overload of Random.Range excludes the maximum, so the wait is a whole number of
		// seconds from 3 to 7.
		yield return new WaitForSeconds (UnityEngine.Random.Range (3, 8));
		tvGhost.gameObject.SetActive (true);
		yield return new WaitForSeconds(0.3f);
		tvGhost.gameObject.SetActive (false);
		// Starts a new copy of itself after each 0.3 s flash, so the flashing repeats for as long
		// as this MonoBehaviour runs coroutines.
		StartCoroutine (SetTVGhostLoop ());
	}
}

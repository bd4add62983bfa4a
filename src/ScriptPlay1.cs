/*
 * Runs one play session of a note-tapping music game: it loads the chosen song's chart from a text
 * resource, turns each chart entry into two-digit note codes, and plays those notes through a bank
 * of AudioSources as the chart is stepped through. Button handlers record which lane was pressed
 * in public fields that other gameplay code reads. Once isGameOver is set, Update runs a timed
 * sequence: the pressed lane blinks, the score is added to the Diamonds total, the playing objects
 * shrink, then the game-over panel grows in and high scores are saved. Menu buttons start a fade,
 * and Update loads the next scene once the fade is nearly opaque. Ad and Google Play Games
 * callbacks are attached in Awake and detached in OnDestroy.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using admob;
using com.google.game;
using LitJson;



public class ScriptPlay1 : MonoBehaviour {

	/// <summary>
	/// Set only when a scene-change button is pressed; Update reads its alpha to decide when to
	/// load the next scene.
	/// </summary>
	ScriptFade SF;
	/// <summary>
	/// Keeps the scene load in Update to a single call while the fade stays above the threshold.
	/// </summary>
	bool KTFadeOut;
	bool KTClickNextSong;
	bool KTClickNextReplay;
	public bool IsBatDau;

	public int[] CloneArray = new int[100];

	public float TocDoDiChuyen;
	/// <summary>
	/// The two fields ending in 0 are the per-song base values chosen in setChonBai from mode and
	/// tempo.
	/// </summary>
	public float TocDoSinh;
	public float TocDoSinh0;
	public float TocDoDiChuyen0;
	public int FirstIndex;
	public int LastIndex;
	public bool isButtonClick;
	public int ButtonClickIndex;
	public string ButtonClickName;
	public bool isGameOver;
	AudioSource ClickS; AudioSource FinishS; AudioSource HSS;

	/// <summary>
	/// Index 0 is the click sound, 1 the finish sound and 3 the new-best sound. From index 4, each
	/// note code j owns eight sources at j*8+4 through j*8+11.
	/// </summary>
	public AudioSource[] Au;
	public string[] BaiDuocChon;
	int BaiChon_Id;
	/// <summary>
	/// One value per chart entry, filled by Init: 0 marks an empty entry that playback skips, and 1
	/// or 2 gives how many taps the entry takes.
	/// </summary>
	public int[] MotHai;
	public int DoDaiBai;
	StringReader tr;
	string TenBai;
	public string NgheSi;
	int Tempo;
	/// <summary>
	/// Index of the next chart entry to play; it wraps to 0 after the last entry.
	/// </summary>
	public int BienChay;
	public int BienChayTaoNote;
	/// <summary>
	/// Per note code, which of its eight AudioSources plays next. The codes CharToNum produces run
	/// from 0 to 60, so 61 slots cover them.
	/// </summary>
	int[] BienChayAu = new int[61];
	public int CurrentScore;
	private GameObject ButtonI;
	private Image ImageI;
	public Sprite RedS;
	public Sprite WhiteS;
	Text hs;
	Text tx;
	Text sc;
	public string bts;
	Text text;
	Text textSong;
	Text TextDM;

	bool KTBlink;
	public bool KTBlinkXong;
	float TGPhongTo = 0.5f;
	Image StarImage;
	public Sprite[] StarSp = new Sprite[4];
	bool KTStar1; bool KTStar2; bool KTStar3;
	/// <summary>
	/// Score thresholds for the one-, two- and three-star sprites.
	/// </summary>
	int Star1 = 500; int Star2 = 1000; int Star3 = 2000;
	bool KTPlayFail;
	public bool EasyMode;
	float TGBlink;
	Canvas CanGo; Canvas CanGuide; Canvas CanQuit;
	bool KTHienGO;
	
	float TGBDHienGo;
	GameObject[] gos;
	bool CheDoTry;
	public Sprite pltry;
	/// <summary>
	/// EasyMode is read from PlayerPrefs here, before Start, because setChonBai in Start picks
	/// speeds from it.
	/// </summary>
	void Awake() {
		CheDoTry = false;
		KThienQC = false;
		ButtonClickName = "Button0";
		if (PlayerPrefs.GetInt ("EasyMode") == 1) {
			GameObject.Find("TextModeMN").GetComponent<Text>().text = "EASY MODE";
			GameObject.Find("TextModeBTT").GetComponent<Text>().text = "CHANGE TO HARD MODE";
			EasyMode = true;
		} else {
			GameObject.Find("TextModeMN").GetComponent<Text>().text = "HARD MODE";
			GameObject.Find("TextModeBTT").GetComponent<Text>().text = "CHANGE TO EASY MODE";
			EasyMode = false;
		}
		
		Application.targetFrameRate = 90;
		// Admob and GoogleServce are reached through Instance(), so they outlive this scene;
		// OnDestroy removes the same handlers.
		Admob.Instance().bannerEventHandler+=onBannerEvent;
		Admob.Instance().interstitialEventHandler+=onInterstitialEvent;
		Admob.Instance().rewardedVideoEventHandler+=onRewardedVideoEvent;
		googleService = GoogleServce.Instance();
		googleService.googleEventHandler += onGoogleEvent;

		Admob.Instance().setForChildren(true);
		
		Admob.Instance().initAdmob("YOUR_ADMOB_BANNER_ID","YOUR_ADMOB_INTERSTITIAL_ID");
		Admob.Instance().showBannerRelative(AdSize.Banner,AdPosition.BOTTOM_CENTER,0,"defaultBanner");
		
		// Counts how many times the play scene has been opened.
		PlayerPrefs.SetInt ("SoLanPlay", PlayerPrefs.GetInt ("SoLanPlay") + 1);
	}
	void OnDestroy() {
		Admob.Instance().bannerEventHandler-=onBannerEvent;
		Admob.Instance().interstitialEventHandler-=onInterstitialEvent;
		Admob.Instance().rewardedVideoEventHandler-=onRewardedVideoEvent;
		GoogleServce.Instance().googleEventHandler -= onGoogleEvent;
	}
	void Start () {
		// In Try mode the replay and restart controls are hidden, and the star rewards in Update
		// are skipped.
		if (PlayerPrefs.GetInt ("Try") == 1) {
			CheDoTry = true;
			GameObject.Find ("ButtonReplay").GetComponent<Image> ().enabled = false;
			GameObject.Find ("TextRestart").GetComponent<Text> ().enabled = false;
			GameObject.Find ("ButtonRestart").GetComponent<Image> ().enabled = false;
			GameObject.Find ("ButtonPlayT").GetComponent<Image> ().sprite = pltry;
		}
		KTBlink = false;
		KTBlinkXong = false;
		KTHienGO = false;
		CurrentScore = 0; 
		text = GameObject.Find("TextTG").GetComponent<Text> (); 
		CanGo = GameObject.Find ("CanvasGO").GetComponent<Canvas> ();
		CanGuide = GameObject.Find("CanvasGuide").GetComponent<Canvas>();
		CanQuit = GameObject.Find ("CanvasQuit").GetComponent<Canvas>();
		TextDM = GameObject.Find ("TextDiamonds").GetComponent<Text>();
		TextDM.text = PlayerPrefs.GetInt ("Diamonds").ToString();
		StarImage = GameObject.Find("ImageStar").GetComponent<Image>();
		StarImage.sprite = StarSp[0];
		CanGuide.enabled = true;
		CanGo.enabled = false;
		CanQuit.enabled = false;
		tx = GameObject.Find("TextMode").GetComponent<Text>(); 
		hs = GameObject.Find("TextHighScore").GetComponent<Text>(); 
		sc = GameObject.Find("TextScore").GetComponent<Text>(); 
		IsBatDau = false;

		TocDoSinh = 0.3f;
		BienChay = 0;
		Au = GetComponents<AudioSource>();
		// Au[2] is not given a name here; see the Au field for how the other indices are used.
		ClickS = Au[0]; FinishS = Au[1]; HSS = Au[3];
		for (int i = 0; i < 61; i++) {
			BienChayAu[i] = 0;
		}
		// The saved song id must match an id in the input resource, or setChonBai keeps reading
		// past the end of it.
		BaiChon_Id = PlayerPrefs.GetInt ("BaiChon");

		setChonBai ();
	}
	/// <summary>
	/// (int)(Time.time * 7) goes up by one every 1/7 s, so the lane image swaps between red and
	/// white about seven times a second.
	/// </summary>
	public void BlinkB()
	{
		if ((int) (Time.time * 7) % 2 == 1) {
			ImageI.sprite = RedS;
		} else {
			ImageI.sprite = WhiteS;
		}

	}
	
	void Update() 
	{
		if (!CheDoTry) {
			// This check runs every frame. Each "Buy"+id write is guarded so the stored star level
			// can only go up, for example from 2 to 3 when the score passes 1000.
			if (CurrentScore > Star1 && !KTStar1) {
				StarImage.sprite = StarSp [1];
				if (PlayerPrefs.GetInt ("Buy" + BaiChon_Id.ToString ()) < 2) {
					PlayerPrefs.SetInt ("Buy" + BaiChon_Id.ToString (), 2);
				}
			}
			if (CurrentScore > Star2 && !KTStar2) {
				StarImage.sprite = StarSp [2];
				if (PlayerPrefs.GetInt ("Buy" + BaiChon_Id.ToString ()) < 3) {
					PlayerPrefs.SetInt ("Buy" + BaiChon_Id.ToString (), 3);
				}
			}
			if (CurrentScore > Star3 && !KTStar3) {
				StarImage.sprite = StarSp [3];
				if (PlayerPrefs.GetInt ("Buy" + BaiChon_Id.ToString ()) < 4) {
					PlayerPrefs.SetInt ("Buy" + BaiChon_Id.ToString (), 4);
				}
			}
		}
		text.text = CurrentScore.ToString(); 
		if (isGameOver)
		{
			TocDoDiChuyen = 0;
			// This block runs only on the first game-over frame. It picks the image of the last
			// pressed lane and credits the score to Diamonds once.
			if (!KTBlink)
			{

				ImageI = GameObject.Find("ImageBTT0").GetComponent<Image>();
				if (ButtonClickIndex == 1)
				{
					ImageI = GameObject.Find("ImageBTT1").GetComponent<Image>();
				}
				else if (ButtonClickIndex == 2)
				{
					ImageI = GameObject.Find("ImageBTT2").GetComponent<Image>();
				}
				else if (ButtonClickIndex == 3)
				{
					ImageI = GameObject.Find("ImageBTT3").GetComponent<Image>();
				}
				// realtimeSinceStartup ignores Time.timeScale, so these animations keep running
				// even while the quit panel has the game paused.
				TGBlink = Time.realtimeSinceStartup;
				if (CurrentScore > 0)
				{
					PlayerPrefs.SetInt("Diamonds", PlayerPrefs.GetInt("Diamonds") + CurrentScore);
					TextDM.text = PlayerPrefs.GetInt("Diamonds").ToString();
				}
				KTBlink = true;
			} 
			if (KTBlink) {
				BlinkB();
				if (CurrentScore > 0 && !KTBlinkXong) {
					// The diamond counter pulses: its scale grows as 1+2t up to 1.2 at t=0.1 s,
					// then shrinks as 1.4-2t back to 1.0 at t=0.2 s.
					if (Time.realtimeSinceStartup - TGBlink > 0 && Time.realtimeSinceStartup - TGBlink < 0.1f) {
						TextDM.transform.localScale = new Vector3 (1 + 2 * (Time.realtimeSinceStartup - TGBlink), 1 + 2 * (Time.realtimeSinceStartup - TGBlink), 1);
					} else if (Time.realtimeSinceStartup - TGBlink > 0.1 && Time.realtimeSinceStartup - TGBlink < 0.2f) {
						TextDM.transform.localScale = new Vector3 (1.4f - 2 * (Time.realtimeSinceStartup - TGBlink), 1.4f - 2 * (Time.realtimeSinceStartup - TGBlink), 1);
					}
				}
			}
		}
		if (KTBlink && !KTBlinkXong) {
			// After 2 s of blinking, the timer is reset and reused to time the shrinking of every
			// object tagged "Playing".
			if (Time.realtimeSinceStartup - TGBlink > 2) 
			{
				KTBlinkXong = true;
				TGBlink = Time.realtimeSinceStartup;
				gos = GameObject.FindGameObjectsWithTag("Playing");
				Admob.Instance().showBannerRelative(AdSize.Banner,AdPosition.BOTTOM_CENTER,0,"defaultBanner");
				HienQCIntertitial ();
			}
		}
		if (KTBlinkXong) {
			if (Time.realtimeSinceStartup - TGBlink < TGPhongTo) {
				foreach (GameObject g in gos) {
					// The scale goes from 1 down to 0 over TGPhongTo (0.5 s). For example, 0.25 s
					// in gives (0.5-0.25)/0.5 = 0.5.
					Vector3 localScale = new Vector3 ((TGPhongTo - (Time.realtimeSinceStartup - TGBlink)) / TGPhongTo, (TGPhongTo - (Time.realtimeSinceStartup - TGBlink)) / TGPhongTo, 1);
					g.transform.localScale = localScale;	
				}	
			}
		}
		// One second after the shrink starts, the playing objects are forced to scale 0, and gos
		// is swapped to the "GameOver" objects for the grow-in.
		if (Time.realtimeSinceStartup - TGBlink > 1f && !KTHienGO && KTBlinkXong) {
			foreach (GameObject g in gos) {
				Vector3 localScale = new Vector3 (0, 0, 1);
				g.transform.localScale = localScale;
			}
			KTHienGO = true;
			TGBDHienGo = Time.realtimeSinceStartup;
			gos = GameObject.FindGameObjectsWithTag ("GameOver");
			CanGo.enabled = true;
			sc.text = CurrentScore.ToString ();
			if (EasyMode) {
				tx.text = "EASY MODE";
				// A strictly higher score saves a new best for the current mode and plays the
				// new-best sound; any other score plays the finish sound.
				if (PlayerPrefs.GetInt ("EasyHighScore") < CurrentScore) {
					PlayerPrefs.SetInt ("EasyHighScore", CurrentScore);
					HSS.Play ();
					hs.text = "NEW BEST";
				} else {
					FinishS.Play ();
					hs.text = "BEST: " + PlayerPrefs.GetInt ("EasyHighScore").ToString ();
				}
			} else {
				tx.text = "HARD MODE";
				if (PlayerPrefs.GetInt ("HardHighScore") < CurrentScore) {
					PlayerPrefs.SetInt ("HardHighScore", CurrentScore);
					HSS.Play ();
					hs.text = "NEW BEST";
				} else {
					FinishS.Play ();
					hs.text = "BEST: " + PlayerPrefs.GetInt ("HardHighScore").ToString ();
				}
			}
		}
		if (KTHienGO) {
			// The game-over objects grow from scale 0 to 1 over the same 0.5 s.
			if (Time.realtimeSinceStartup - TGBDHienGo < TGPhongTo) {
				foreach (GameObject g in gos) {
					Vector3 localScale = new Vector3 ((Time.realtimeSinceStartup - TGBDHienGo) / TGPhongTo, (Time.realtimeSinceStartup - TGBDHienGo) / TGPhongTo, 1);
					g.transform.localScale = localScale;
				}	
			} 
			if (Time.realtimeSinceStartup - TGBDHienGo >= TGPhongTo) {

				if (EasyMode) {
					// Once the grow-in ends, the best-score text flashes white and black if the
					// saved best equals this score. That includes a score that only ties the old
					// best.
					if (PlayerPrefs.GetInt ("EasyHighScore") == CurrentScore) {
						if ((int)(Time.time * 7) % 2 == 1) {
							hs.color = Color.white;
						} else {
							hs.color = Color.black;
						}
					}
				} else {
					if (PlayerPrefs.GetInt ("HardHighScore") == CurrentScore) {
						PlayerPrefs.SetInt ("HardHighScore", CurrentScore);
						if ((int)(Time.time * 7) % 2 == 1) {
							hs.color = Color.white;
						} else {
							hs.color = Color.black;
						}
					}
				}
			}
		}
		// Escape toggles the quit panel. Time.timeScale 0 pauses anything driven by scaled time
		// while the panel is open.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			ClickS.Play ();
			if (!CanQuit.enabled) {
				CanQuit.enabled = true;
				Time.timeScale = 0;
			} else {
				CanQuit.enabled = false;
				Time.timeScale = 1;
			}

		}
		if (KTClickNextSong) {
			// Waits until the fade started by a menu button is almost opaque before switching
			// scenes.
			if (SF.alpha > 0.99f & !KTFadeOut) {
				KTFadeOut = true;
				SceneManager.LoadScene ("MainMenu");
				KThienQC = true;
				Admob.Instance ().showInterstitial ();
			}

		}
		if (KTClickNextReplay) {
			if (SF.alpha > 0.99f & !KTFadeOut) {
				KTFadeOut = true;
				SceneManager.LoadScene ("Scene1");
			}

		}
		if (isGameOver && !KTPlayFail) {
			KTPlayFail = true;
			PlayFail ();
		}
	}
	public void PlayFail()
	{
		// These offsets follow the j*8+4 layout: 100, 180 and 260 are the current sources for note
		// codes 12, 22 and 32, played together as the fail sound.
		Au[100 + BienChayAu[12]].Play();
		Au[180 + BienChayAu[22]].Play();
		Au[260 + BienChayAu[32]].Play();
	}
	/// <summary>
	/// If no interstitial is ready, loading one is requested, and KThienQC makes
	/// onInterstitialEvent show it once it loads.
	/// </summary>
	private void HienQCIntertitial(){
		KThienQC = true;
		if (Admob.Instance ().isInterstitialReady ()) {  
			Admob.Instance ().showInterstitial ();  
		} else {
			Admob.Instance ().loadInterstitial ();
		}
	}

	public void ButtonReplay()
	{	
		Time.timeScale = 1;
		CanQuit.enabled = false;
		KTClickNextReplay = true;
		SF = GameObject.Find ("ImageFade").GetComponent<ScriptFade> ();
		SF.BeginFade (1);
		// MenuMode is saved for the next scene: 1 from ButtonMoreSong, 0 from the home and replay
		// buttons.
		PlayerPrefs.SetInt ("MenuMode", 0);
		ClickS.Play ();
	}
	public void ButtonMoreSong()
	{
		KTClickNextSong = true;
		PlayerPrefs.SetInt ("MenuMode", 1);
		SF = GameObject.Find ("ImageFade").GetComponent<ScriptFade> ();
		SF.BeginFade (1);
		ClickS.Play ();
	}
	public void ButtonHome()
	{
		Time.timeScale = 1;
		CanQuit.enabled = false;
		KTClickNextSong = true;
		PlayerPrefs.SetInt ("MenuMode", 0);
		SF = GameObject.Find ("ImageFade").GetComponent<ScriptFade> ();
		SF.BeginFade (1);
		ClickS.Play ();
	}
	public void RateClick()
	{
		ClickS.Play ();
		Application.OpenURL("market://details?id=" + "example.pianogame");
	}
	public void TopClick()
	{
		// game stays null until onGoogleEvent receives a sign-in success, so nothing is submitted
		// on a click made before sign-in completes.
		googleService.sign(null);
		if (game != null)
		{
			game.submitLeaderboardScore(GPGSIds.leaderboard_top_hard, PlayerPrefs.GetInt ("HardHighScore"));
			game.submitLeaderboardScore(GPGSIds.leaderboard_top_easy, PlayerPrefs.GetInt ("EasyHighScore"));
			game.showLeaderboard(GPGSIds.leaderboard_top_easy);
		}
	}
	public void ResumeClick()
	{
		ClickS.Play ();
		Time.timeScale = 1;
		CanQuit.enabled = false;
	}
	public void MoreGameClick()
	{
		ClickS.Play ();
		Application.OpenURL("https://play.google.com/store/apps/developer?id=ExampleStudio");
	}
	/// <summary>
	/// Init must run here, after setChonBai has filled BaiDuocChon in Start.
	/// </summary>
	public void ButtonPlay()
	{
		
		CanGuide.enabled = false;
		IsBatDau = true;
		Init();
		Admob.Instance().removeBanner("defaultBanner");

	}
	/// <summary>
	/// The four lane handlers only record the press; a press after game over is ignored, so the
	/// lane chosen for blinking stays fixed.
	/// </summary>
	public void button0Click()
	{
		if (!isGameOver)
		{
			isButtonClick = true;
			ButtonClickIndex = 0;
			ButtonClickName = "Button0";
		}
	}
	public void button1Click()
	{
		if (!isGameOver)
		{
			isButtonClick = true;
			ButtonClickIndex = 1;
			ButtonClickName = "Button1";
		}
	}
	public void button2Click()
	{
		if (!isGameOver)
		{
			isButtonClick = true;
			ButtonClickIndex = 2;
			ButtonClickName = "Button2";
		}
	}
	public void button3Click()
	{
		if (!isGameOver)
		{
			isButtonClick = true;
			ButtonClickIndex = 3;
			ButtonClickName = "Button3";
		}
	}
	/// <summary>
	/// Plays every note of the next entry that has notes, then moves past it. Entries marked 0 in
	/// MotHai are skipped. If the search reaches a last entry that is also 0, playback restarts at
	/// entry 0.
	/// </summary>
	public void ChuyenMau()
	{
		while (MotHai[BienChay] == 0 && BienChay < DoDaiBai - 1)
		{
			BienChay++;
		}
		if (BienChay == DoDaiBai - 1 && MotHai[BienChay] == 0)
		{
			BienChay = 0;
		}
		// Each note is two digits. For example, "0017" plays code 0 (Au[4+n]) and code 17
		// (Au[140+n]), and each code's rotation index then moves on, wrapping after eight.
		for (int i = 0; i < BaiDuocChon[BienChay].Length / 2; i++)
		{
			int j = int.Parse(BaiDuocChon[BienChay].Substring(i * 2, 2));
			// Code 99, which CharToNum gives for unknown characters, fails this test and is
			// silent.
			if (j < 80) {
				Au[j * 8 + 4 + BienChayAu[j]].Play();
				BienChayAu[j]++;
				if (BienChayAu[j] == 8) {
					BienChayAu[j] = 0;
				}
			}
		}
		if (BienChay < DoDaiBai - 1)
		{
			BienChay++;
		} else
		{
			BienChay = 0;
		}
	}
	/// <summary>
	/// Plays every note of the entry except the last and does not advance BienChay. For "0017" only
	/// code 0 plays, and ChuyenMau2 then plays code 17 and moves to the next entry.
	/// </summary>
	public void ChuyenMau1()
	{
		while (MotHai[BienChay] == 0 && BienChay < DoDaiBai - 1)
		{
			BienChay++;
		}
		if (BienChay == DoDaiBai - 1 && MotHai[BienChay] == 0)
		{
			BienChay = 0;
		}
		for (int i = 0; i < BaiDuocChon[BienChay].Length / 2 - 1; i++)
		{
			int j = int.Parse(BaiDuocChon[BienChay].Substring(i * 2, 2));
			if (j < 80) {
				Au[j * 8 + 4 + BienChayAu[j]].Play();
				BienChayAu[j]++;
				if (BienChayAu[j] == 8) {
					BienChayAu[j] = 0;
				}
			}
		}
	}
	/// <summary>
	/// Plays only the last two-digit code of the entry, then advances BienChay with the same wrap
	/// to 0 as ChuyenMau.
	/// </summary>
	public void ChuyenMau2()
	{
		while (MotHai[BienChay] == 0 && BienChay < DoDaiBai - 1)
		{
			BienChay++;
		}
		if (BienChay == DoDaiBai - 1 && MotHai[BienChay] == 0)
		{
			BienChay = 0;
		}
		int	i = BaiDuocChon[BienChay].Length / 2 - 1;
		int j = int.Parse(BaiDuocChon[BienChay].Substring(i * 2, 2));
			if (j < 80) {
				Au[j * 8 + 4 + BienChayAu[j]].Play();
				BienChayAu[j]++;
				if (BienChayAu[j] == 8) {
					BienChayAu[j] = 0;
				}
			}
		if (BienChay < DoDaiBai - 1)
		{
			BienChay++;
		} else
		{
			BienChay = 0;
		}
	}
	void setChonBai()
	{
		// The resource is a series of five-line records: id, tempo, title, artist and chart
		// string. The loop reads records until the id equals BaiChon_Id.
		TextAsset txtAsset= Resources.Load("input") as TextAsset;
		tr= new StringReader(txtAsset.text);
		int DSsize; string DSString;
		do {
			DSsize = int.Parse (tr.ReadLine ());
			Tempo = int.Parse (tr.ReadLine ());
			TenBai = tr.ReadLine ();
			NgheSi = tr.ReadLine ();
			DSString = tr.ReadLine ();
		} while(BaiChon_Id != DSsize);
		DSsize = 0;
		// The number of entries is the number of commas; any text before the first comma is not
		// kept.
		for (int i = 0; i < DSString.Length; i++) {
			if (DSString [i] == ',') {
				DSsize++;
			}
		}
		string[] DSaArray = new string[DSsize];
		for (int i = 0; i < DSsize; i++) {
			DSaArray [i] = string.Empty;
		}
		DSsize = 0;
		// Each entry is read from two characters after its comma up to the next quote or comma.
		// For example, ,"1q","","2" gives the entries "1q", "" and "2".
		for (int i = 0; i < DSString.Length; i++) {
			int j = i + 2;
			if (DSString [i] == ',') {
				while (DSString [j] != '\"' && DSString [j] != ',') {
					DSaArray [DSsize] += DSString [j];
					j++;
				}	
				DSsize++;
			}
		}
		textSong = GameObject.Find ("TextSongName").GetComponent<Text> ();
		textSong.text = TenBai + "\n\r" + NgheSi;
		BaiDuocChon = DSaArray;
		
		if (EasyMode) {
			if (Tempo == 1) {
				TocDoSinh0 = 0.255f;
				// Speeds are scaled from a 1280-pixel-tall reference screen. For example, easy
				// mode at tempo 1 on a 1920-pixel screen gives 840*1920/1280 = 1260.
				TocDoDiChuyen0 = 840f * Screen.currentResolution.height / 1280;
			} else {
				TocDoSinh0 = 0.19125f;
				TocDoDiChuyen0 = 1110f * Screen.currentResolution.height / 1280;
			}
		} else {
			if (Tempo == 1) {
				TocDoSinh0 = 0.3f;
				TocDoDiChuyen0 = 830f * Screen.currentResolution.height / 1280;
			} else {
				TocDoSinh0 = 0.225f;
				TocDoDiChuyen0 = 1100f * Screen.currentResolution.height / 1280;
			}
		}
	}
	void Init()
	{
		DoDaiBai = BaiDuocChon.Length;
		MotHai = new int[DoDaiBai];
		// Hard mode marks any entry of two or more characters as a two-tap entry. Easy mode treats
		// every non-empty entry as a single tap.
		if (PlayerPrefs.GetInt("EasyMode") == 0) 
		{
		for (int i = 0; i < DoDaiBai; i++)
		{
			if (BaiDuocChon[i].Length == 0)
			{
				MotHai[i] = 0;
			} 
			else if (BaiDuocChon[i].Length == 1)
			{
				MotHai[i] = 1;
			}
			else
			{
				MotHai[i] = 2;
			}
		}
	}
		else
		{
			for (int i = 0; i < DoDaiBai; i++)
			{
				if (BaiDuocChon[i].Length == 0)
				{
					MotHai[i] = 0;
				} 
				else
				{
					MotHai[i] = 1;
				}
			}
		}
		// This step must come after MotHai is built, because MotHai uses the character counts
		// before conversion. After it, each character takes two digits, so "1q" becomes "0017".
		for (int j1 = 0; j1 < BaiDuocChon.Length; j1++)
		{
			string BaiDuocChonString = string.Empty;
			for (int j2 = 0; j2 < BaiDuocChon[j1].Length; j2++)
			{
				BaiDuocChonString += CharToNum(BaiDuocChon[j1][j2]);
			}
			BaiDuocChon[j1] = BaiDuocChonString;
		}
	}
	/// <summary>
	/// Maps one chart character to its two-digit note code, from "00" to "60"; any other character
	/// becomes "99".
	/// </summary>
	public string CharToNum(char c)
	{
		string NumS = string.Empty;
		if (c == '1')
		{
			NumS = "00";
		} 
		else if (c == '!')
		{
			NumS = "01";
		}
		else if (c == '2')
		{
			NumS = "02";
		}
		else if (c == '@')
		{
			NumS = "03";
		} 
		else if (c == '3')
		{
			NumS = "04";
		}
		else if (c == '4')
		{
			NumS = "05";
		} 
		else if (c == '$')
		{
			NumS = "06";
		}
		else if (c == '5')
		{
			NumS = "07";
		} 
		else if (c == '%')
		{
			NumS = "08";
		}
		else if (c == '6')
		{
			NumS = "09";
		} 
		else if (c == '^')
		{
			NumS = "10";
		}
		else if (c == '7')
		{
			NumS = "11";
		} 
		else if (c == '8')
		{
			NumS = "12";
		}
		else if (c == '*')
		{
			NumS = "13";
		} 
		else if (c == '9')
		{
			NumS = "14";
		}
		else if (c == '(')
		{
			NumS = "15";
		} 
		else if (c == '0')
		{
			NumS = "16";
		}
		else if (c == 'q')
		{
			NumS = "17";
		} 
		else if (c == 'Q')
		{
			NumS = "18";
		}
		else if (c == 'w')
		{
			NumS = "19";
		} 
		else if (c == 'W')
		{
			NumS = "20";
		}
		else if (c == 'e')
		{
			NumS = "21";
		} 
		else if (c == 'E')
		{
			NumS = "22";
		}
		else if (c == 'r')
		{
			NumS = "23";
		} 
		else if (c == 't')
		{
			NumS = "24";
		}
		else if (c == 'T')
		{
			NumS = "25";
		} 
		else if (c == 'y')
		{
			NumS = "26";
		}
		else if (c == 'Y')
		{
			NumS = "27";
		} 
		else if (c == 'u')
		{
			NumS = "28";
		}
		else if (c == 'i')
		{
			NumS = "29";
		} 
		else if (c == 'I')
		{
			NumS = "30";
		}
		else if (c == 'o')
		{
			NumS = "31";
		} 
		else if (c == 'O')
		{
			NumS = "32";
		}
		else if (c == 'p')
		{
			NumS = "33";
		} 
		else if (c == 'P')
		{
			NumS = "34";
		}
		else if (c == 'a')
		{
			NumS = "35";
		} 
		else if (c == 's')
		{
			NumS = "36";
		}
		else if (c == 'S')
		{
			NumS = "37";
		} 
		else if (c == 'd')
		{
			NumS = "38";
		}
		else if (c == 'D')
		{
			NumS = "39";
		} 
		else if (c == 'f')
		{
			NumS = "40";
		}
		else if (c == 'g')
		{
			NumS = "41";
		} 
		else if (c == 'G')
		{
			NumS = "42";
		}
		else if (c == 'h')
		{
			NumS = "43";
		} 
		else if (c == 'H')
		{
			NumS = "44";
		}
		else if (c == 'j')
		{
			NumS = "45";
		} 
		else if (c == 'J')
		{
			NumS = "46";
		}
		else if (c == 'k')
		{
			NumS = "47";
		} 
		else if (c == 'l')
		{
			NumS = "48";
		}
		else if (c == 'L')
		{
			NumS = "49";
		} 
		else if (c == 'z')
		{
			NumS = "50";
		}
		else if (c == 'Z')
		{
			NumS = "51";
		} 
		else if (c == 'x')
		{
			NumS = "52";
		}
		else if (c == 'c')
		{
			NumS = "53";
		} 
		else if (c == 'C')
		{
			NumS = "54";
		}
		else if (c == 'v')
		{
			NumS = "55";
		} 
		else if (c == 'V')
		{
			NumS = "56";
		}
		else if (c == 'b')
		{
			NumS = "57";
		} 
		else if (c == 'B')
		{
			NumS = "58";
		}
		else if (c == 'n')
		{
			NumS = "59";
		} 
		else if (c == 'm')
		{
			NumS = "60";
		}
		else
		{
			NumS = "99";
		}
		return NumS;

	}
	/// <summary>
	/// Flips the mode and keeps the EasyMode field, the saved preference and both labels in step.
	/// </summary>
	public void ButtModeCL()
	{
		if (PlayerPrefs.GetInt ("EasyMode") == 1) {
			GameObject.Find("TextModeMN").GetComponent<Text>().text = "HARD MODE";
			GameObject.Find("TextModeBTT").GetComponent<Text>().text = "CHANGE TO EASY MODE";
			EasyMode = false;
			PlayerPrefs.SetInt ("EasyMode", 0);
		} else {
			GameObject.Find("TextModeMN").GetComponent<Text>().text = "EASY MODE";
			GameObject.Find("TextModeBTT").GetComponent<Text>().text = "CHANGE TO HARD MODE";
			EasyMode = true;
			PlayerPrefs.SetInt ("EasyMode", 1);
		}
	}

	bool KThienQC;

	/// <summary>
	/// Only an ad requested through HienQCIntertitial is shown on load. The next one is then
	/// preloaded and the flag cleared, so later loads are not shown on their own.
	/// </summary>
	private void onInterstitialEvent(string eventName, string msg)
	{
		Debug.Log("handler onAdmobEvent---"+ eventName + "   " + msg);
		if (eventName == AdmobEvent.onAdLoaded) { 
			if(KThienQC){
				Admob.Instance().showInterstitial();
				Admob.Instance().loadInterstitial();
				KThienQC = false;
			}		
		}
	}
	
	private void onBannerEvent(string eventName, string msg){
		Debug.Log("handler onAdmobBannerEvent---"+ eventName + "   " + msg);
	}

	private void onRewardedVideoEvent(string eventName, string msg){
		Debug.Log("handler onRewardedVideoEvent---"+ eventName + "   " + msg);
	}

	private void onRTGameEvent(string eventName, string data)
	{
		Debug.Log(eventName + "----###------" + data);
		if(eventName == RTGameEvent.onRoomCreatedSuccess)
		{
			room = JsonMapper.ToObject(data);
			roomID = (string)room["roomID"];
		}
	}

	private void onGoogleEvent(string eventName , string data)
	{
		Debug.Log(eventName + "----***-------" + data);
		// The game service is fetched and its handlers attached only after a successful sign-in;
		// TopClick depends on this.
		if(eventName == GoogleServiceEvent.onSignInSuccess )
		{
			game = GoogleGame.Instance();
			game.gameEventHandler += onGameEvent;
			game.snapshotDataHandler += onSnapshotLoaded;
			game.rtgameEventHandler += onRTGameEvent;
		}

	}

	private GoogleServce googleService;
	private GoogleGame game;
	private JsonData room;
	private string roomID;

	private void onSnapshotLoaded(string snapmeta, byte[] data)
	{
		string content = System.Text.Encoding.UTF8.GetString (data);
		Debug.Log("saved game content:" + content);
	}

	/// <summary>
	/// Waiting for the end of the frame makes ReadPixels capture the fully rendered screen. The PNG
	/// is saved as the snapshot image alongside a JSON body.
	/// </summary>
	IEnumerator saveGameSnapshot() 
	{
		// wait for graphics to render
		yield return new WaitForEndOfFrame();
		
		// create a texture
		Rect rect = new Rect (0, 0, Screen.width, Screen.height);
		Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
		//Take screen shot
		screenShot.ReadPixels(rect, 0, 0);
		screenShot.Apply();
		byte[] imageByte = screenShot.EncodeToPNG ();
		game.saveSnapshot("secondsnapshot", imageByte, System.Text.Encoding.UTF8.GetBytes("{'score':20,'player':'player01'}"));
		yield return null;
	}

	private void onGameEvent(string eventName , string data)
	{
		Debug.Log(eventName + "------&&-----" + data);
		
		// Each game result arrives as JSON with a status field; its data is only logged when the
		// status equals GameConst.RESULT_OK.
		if(eventName == GameEvent.onLoadSnapshotMetasResult)
		{
			JsonData jsonData = JsonMapper.ToObject(data);
			if((int)jsonData["status"] == GameConst.RESULT_OK)
			{
				JsonData snapshotList = jsonData["data"];
				for(int i = 0 ; i< snapshotList.Count ; i++)
				{
					Debug.Log("snapshotID " + snapshotList[i]["snapshotID"] + "  uniqueName " + snapshotList[i]["uniqueName"]);
				}
			}
		} else if (eventName == GameEvent.onShowSnapshotsResult)
		{
			JsonData jsonData = JsonMapper.ToObject(data);
			if((int)jsonData["status"] == GameConst.RESULT_OK)
			{
				JsonData snapshot = jsonData["data"];
				Debug.Log("snapshotID " + snapshot["snapshotID"] + "  uniqueName " + snapshot["uniqueName"]);
			}
		} else if (eventName == GameEvent.onSaveSnapshotResult)
		{
			JsonData jsonData = JsonMapper.ToObject(data);
			if((int)jsonData["status"] == GameConst.RESULT_OK)
			{
				JsonData newSnapshot = jsonData["data"];
				newSnapshot["owner"] = "ownerdelete";
				Debug.Log("save data " + newSnapshot.ToJson());
				Debug.Log("snapshotID " + newSnapshot["snapshotID"] + "  uniqueName " + newSnapshot["uniqueName"]);
			}

		}

	}



}

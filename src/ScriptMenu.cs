/*
 * Runs the song-selection menu: it seeds default save values, fills ten list slots with song
 * titles and artists, and handles the buy, favourite, sort, preview, play and advert buttons. Song
 * data comes from the "input" text resource in blocks of five lines (id, tempo, title, artist,
 * note line); SetHienBai reads the titles, and setChonBai plus Init turn one song's note line into
 * two-digit sound indices. Update then advances PhatNhac on a timer to preview the song. Choices
 * travel to the next scene through PlayerPrefs keys such as BaiChon, Try and EasyMode. Scene1
 * loads once the fade image is fully opaque.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using admob;
using com.google.game;

public class ScriptMenu : MonoBehaviour {
	
    
	/// <summary>
	/// Indexed by a song's "Buy" value minus one, so bought songs must store 1 to 4; Buy=1 shows
	/// StarBuy[0].
	/// </summary>
	public Sprite[] StarBuy = new Sprite[4];
    /// <summary>
    /// Loops run from 1 to TongSoBaiHat-1, so there are ten songs and ten list slots, and index 0
    /// of the per-song arrays stays unused.
    /// </summary>
    private int TongSoBaiHat = 11;
    ScriptFade SF;
    /// <summary>
    /// Set when Scene1 starts loading so that later frames with full alpha do not call LoadScene
    /// again.
    /// </summary>
    bool KTFadeOut = false;
    bool ClickNext0 = false;
    bool ClickNext1 = false;
    /// <summary>
    /// Set by AdsYesCL and cleared once an interstitial is shown, so later load events grant no
    /// diamonds.
    /// </summary>
    private bool KTHienAd;
    /// <summary>
    /// Set only by ButtonTryCL, so a rewarded callback starts the game only after the user asked
    /// for a try.
    /// </summary>
    private bool KTHienVideo;

    public Sprite Favo;			//Texture ảnh đc tim.
	public Sprite UnFavo;		//Texture ảnh ko đc tim.

	private AudioSource ClickS;
	private AudioSource FinishS;
	private AudioSource FailS;
	private AudioSource HSS;
	private AudioSource BuyS;

	private Image imt;
	private Button btt;
	private Text txt;

	private Canvas CanSong;
	private Canvas CanQuit;
	private Canvas CanADS;
	private Canvas CanSort;
	private Canvas CanED;

    /// <summary>
    /// Sources 0 to 4 are the fixed effects assigned in Start; from index 5 on, each sound index j
    /// owns four consecutive sources starting at j*4+5.
    /// </summary>
    private AudioSource[] Au;
    /// <summary>
    /// Seconds between preview steps; Init sets it from the song's tempo line.
    /// </summary>
    private float TocDoPlay = 0.200f;
	private GameObject gox;
	private Image imx;

    /// <summary>
    /// Per sound index, which of its four sources plays next (0 to 3); 61 entries cover the codes
    /// 00 to 60 that CharToNum can return.
    /// </summary>
    private int[] BienChayAu=new int[61];
    void Awake() {
		// Stored so SetHienBai can put the scrolled list back at its starting position each time
		// it refills.
		GridPos = GameObject.Find ("Grid").transform.position;
			
		// Gives the children of Button1 to Button10 their slot number, so "ButtoBuy" under Button3
		// becomes "ButtoBuy3"; the click handlers later cut the first 8 characters off these names
		// to recover the slot.
		for (int i = 1; i < TongSoBaiHat; i++) {
			gox = GameObject.Find ("Button" + i.ToString ());
			foreach(Transform child in gox.transform) {
				// Only names shorter than 9 characters get a suffix, so a name that already has
				// one is not extended again.
				if(child.name.Length<9){
					child.name=child.name+i.ToString();
				}
			}
		}
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
		KTFadeOut = false;
		// Reset on every menu load, unlike the keys below, which are only set when missing.
		PlayerPrefs.SetInt ("DaLogin", 0);
		// Creates the per-song keys Buy1..Buy10 and Favorite1..Favorite10 with 0, so new songs
		// start unbought and unfavourited without overwriting saved values.
		for (int i = 1; i < TongSoBaiHat; i++) {
			if (!PlayerPrefs.HasKey ("Buy" + i.ToString ())) {
				PlayerPrefs.SetInt ("Buy" + i.ToString (), 0);
			}
			if (!PlayerPrefs.HasKey ("Favorite" + i.ToString ())) {
				PlayerPrefs.SetInt ("Favorite" + i.ToString (), 0);
			}
		}

		if (!PlayerPrefs.HasKey ("SoLanPlay")) {
			PlayerPrefs.SetInt ("SoLanPlay", 0);
		}

		if (!PlayerPrefs.HasKey ("EasyHighScore")) {
			PlayerPrefs.SetInt ("EasyHighScore", 0);
		}
		if (!PlayerPrefs.HasKey ("HardHighScore")) {
			PlayerPrefs.SetInt ("HardHighScore", 0);
		}
		if (!PlayerPrefs.HasKey ("EasyMode")) {
			PlayerPrefs.SetInt ("EasyMode", 1);
		}

		if (!PlayerPrefs.HasKey ("Diamonds")) {
			// A first run starts with 1000 diamonds, enough for exactly one purchase at 999.
			PlayerPrefs.SetInt ("Diamonds", 1000);
		}

		if (!PlayerPrefs.HasKey ("MenuMode")) {
			PlayerPrefs.SetInt ("MenuMode", 0);
		}
		if (!PlayerPrefs.HasKey ("BaiChon")) {
			PlayerPrefs.SetInt ("BaiChon", 1);
		}
		if (!PlayerPrefs.HasKey ("CachSapXep")) {
			// Sort mode 6 is the first-run default.
			PlayerPrefs.SetInt ("CachSapXep", 6);
		}

        for (int i = 1; i < 16; i++)
        {
            if (!PlayerPrefs.HasKey("Un" + i.ToString()))
            {
                PlayerPrefs.SetInt("Un" + i.ToString(), 0);
            }
        }
    }
    /// <summary>
    /// Sets up adverts and sign-in callbacks, finds the canvases, shows only the song list, then
    /// fills it through SetHienBai.
    /// </summary>
    void Start () {
		KTHienVideo = false;		
		admob.Admob.Instance ().bannerEventHandler += onBannerEvent;
		admob.Admob.Instance ().interstitialEventHandler += onInterstitialEvent;
		admob.Admob.Instance ().rewardedVideoEventHandler += onRewardedVideoEvent;
		googleService = com.google.game.GoogleServce.Instance ();
		googleService.googleEventHandler += onGoogleEvent;
        admob.Admob.Instance ().setForChildren (true);
		admob.Admob.Instance().initAdmob("ADMOB_BANNER_UNIT_ID","ADMOB_INTERSTITIAL_UNIT_ID");
		admob.Admob.Instance().loadRewardedVideo("ADMOB_REWARDED_UNIT_ID");
		admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.BOTTOM_CENTER, 0,"defaultBanner");


		CanSong = GameObject.Find ("CanvasSong").GetComponent<Canvas> ();
		CanSong.enabled = true;

		CanQuit = GameObject.Find ("CanvasQuit").GetComponent<Canvas> ();
		CanQuit.enabled = false;

		CanADS = GameObject.Find ("CanvasADS").GetComponent<Canvas> ();
		CanADS.enabled = false;

		CanED = GameObject.Find ("CanvasED").GetComponent<Canvas> ();
		CanED.enabled = false;

		CanSort = GameObject.Find ("CanvasSort").GetComponent<Canvas> ();
		CanSort.enabled = false;

		// The rating dialog appears after more than three plays, only until the user has said yes
		// once or no twice; missing keys read as 0.
		if (PlayerPrefs.GetInt ("SoLanPlay") > 3 && PlayerPrefs.GetInt ("SoLanYes") < 1 && PlayerPrefs.GetInt ("SoLanNo") < 2) {
			CanED.enabled = true;
		}
		txt = GameObject.Find ("TextDiamonds").GetComponent<Text>();
		txt.text = PlayerPrefs.GetInt("Diamonds").ToString ();

		// Needs at least five sources, in this order, on the same object; previews also need the
		// rotating sources after them.
		Au = GetComponents<AudioSource> ();
		ClickS = Au [0];
		FinishS = Au [1];
		FailS = Au [2];
		HSS = Au [3];
		BuyS = Au [4];

        for(int i = 0; i < 61; i++)
        {
            BienChayAu[i] = 0;
        }
        SetHienBai();
    }
	/// <summary>
	/// Removes the handlers added in Start so the advert and sign-in singletons stop calling this
	/// component after it is destroyed.
	/// </summary>
	void OnDestroy () {
		admob.Admob.Instance ().bannerEventHandler -= onBannerEvent;
		admob.Admob.Instance ().interstitialEventHandler -= onInterstitialEvent;
		admob.Admob.Instance ().rewardedVideoEventHandler -= onRewardedVideoEvent;
		com.google.game.GoogleServce.Instance ().googleEventHandler -= onGoogleEvent;
	}

	/// <summary>
	/// Starts a menu preview of the song stored in BaiChon, treating 0 as song 1.
	/// </summary>
	public void PlayMusic() {
		BaiChon_Id = PlayerPrefs.GetInt ("BaiChon");
		if (BaiChon_Id == 0)
			BaiChon_Id = 1;
		setChonBai ();
		Init ();
		BienChay = 0;
        // Zeroing TGBatDauPlay makes Update wait one second before the first step, and BienChay
        // restarts at the song's first step.
        TGBatDauPlay = 0; KTPlayMusic = true;
	}

    /// <summary>
    /// Plays one step: each two-digit pair in the current entry is one sound. For "0017", codes 0
    /// and 17 play Au[5+r] and Au[73+r], with r taken from BienChayAu for each code. Code 99, from
    /// unknown characters, is skipped by the test below 80. After the last step the index wraps to
    /// 0, so the preview loops until the scene ends.
    /// </summary>
    public void PhatNhac()
    { 
        for (int i1 = 0; i1 < BaiDuocChon[BienChay].Length/2; i1++)
        {
            int j1 = int.Parse(BaiDuocChon[BienChay].Substring(i1*2,2));
            if (j1 < 80)
            {
                Au[j1*4+5+BienChayAu[j1]].Play();
                BienChayAu[j1]++;
                // Cycling through four sources per code lets a repeated note start while the
                // earlier one is still sounding.
                if (BienChayAu[j1] == 4) BienChayAu[j1] = 0;
            }          
        }
        if (BienChay < DoDaiBai - 1) BienChay++;else BienChay=0;            
    }
	/// <summary>
	/// Scans the five-line blocks until the id line matches BaiChon_Id, keeping that block's tempo,
	/// title, artist and note line; the id must exist in the resource because the loop has no other
	/// exit.
	/// </summary>
	private void setChonBai() {
		TextAsset txtAsset = (TextAsset)Resources.Load("input");
		tr = new StringReader(txtAsset.text);
		string s = null;
		while (true) {
			int b = int.Parse (tr.ReadLine ());
			Tempo = int.Parse (tr.ReadLine ());
			TenBai = tr.ReadLine ();
			NgheSi = tr.ReadLine ();
			s = tr.ReadLine ();
			if (BaiChon_Id == b)
				break;
		}

		{
			int dem = 0;
			for (int j = 0; j < s.Length; j++) {
				if (s [j] == ',')
					dem++;
			}
			string[] strArr = new string[dem];
			for (int j = 0; j < strArr.Length; j++)
				strArr [j] = string.Empty;
			dem = 0;
			for (int i = 0; i < s.Length; i++) {
				int v = i + 2;
				if (s [i] == ',') {
					while (s [v] != '\"' && s [v] != ',') {
						strArr [dem] += s [v];
						v++;
					} 
					dem++;
				}
			}
			BaiDuocChon=strArr;
		}
	}

	/// <summary>
	/// Must run after setChonBai: it records each step's character count (0, 1 or 2 or more) in
	/// MotHai, then rewrites every entry in place as digit pairs, so "1q" becomes "0017".
	/// </summary>
	private void Init() {
		DoDaiBai = BaiDuocChon.Length;
		MotHai = new int[DoDaiBai];
		for (int i = 0; i < DoDaiBai; i++) {
			if (BaiDuocChon [i].Length == 0)
				MotHai [i] = 0;
			else if (BaiDuocChon [i].Length == 1)
				MotHai [i] = 1;
			else
				MotHai [i] = 2;
		}
		for (int i = 0; i < BaiDuocChon.Length; i++) {
			string str = string.Empty;
			for (int j = 0; j < BaiDuocChon [i].Length; j++) {
				str+=CharToNum (BaiDuocChon [i] [j]);
			}
			BaiDuocChon [i] = str;
		}
		// Tempo 1 gives 0.2 s per step, about five steps a second; any other value gives 0.133 s.
		if (Tempo == 1)
			TocDoPlay = 0.200f;
		else
			TocDoPlay = 0.133f;
	}

	/// <summary>
	/// Maps each note character to a fixed two-digit code from 00 to 60; for example '1' gives 00
	/// and 'q' gives 17. Any other character gives 99.
	/// </summary>
	public string CharToNum(char c) {
		string ansp=string.Empty;
		if (c == '1') ansp = "00";
		else if (c == '!') ansp = "01";
		else if (c == '2') ansp = "02";
		else if (c == '@') ansp = "03";
		else if (c == '3') ansp = "04";
		else if (c == '4') ansp = "05";
		else if (c == '$') ansp = "06";
		else if (c == '5') ansp = "07";
		else if (c == '%') ansp = "08";
		else if (c == '6') ansp = "09";
		else if (c == '^') ansp = "10";
		else if (c == '7') ansp = "11";
		else if (c == '8') ansp = "12";
		else if (c == '*') ansp = "13";
		else if (c == '9') ansp = "14";
		else if (c == '(') ansp = "15";
		else if (c == '0') ansp = "16";
		else if (c == 'q') ansp = "17";
		else if (c == 'Q') ansp = "18";
		else if (c == 'w') ansp = "19";
		else if (c == 'W') ansp = "20";
		else if (c == 'e') ansp = "21";
		else if (c == 'E') ansp = "22";
		else if (c == 'r') ansp = "23";
		else if (c == 't') ansp = "24";
		else if (c == 'T') ansp = "25";
		else if (c == 'y') ansp = "26";
		else if (c == 'Y') ansp = "27";
		else if (c == 'u') ansp = "28";
		else if (c == 'i') ansp = "29";
		else if (c == 'I') ansp = "30";
		else if (c == 'o') ansp = "31";
		else if (c == 'O') ansp = "32";
		else if (c == 'p') ansp = "33";
		else if (c == 'P') ansp = "34";
		else if (c == 'a') ansp = "35";
		else if (c == 's') ansp = "36";
		else if (c == 'S') ansp = "37";
		else if (c == 'd') ansp = "38";
		else if (c == 'D') ansp = "39";
		else if (c == 'f') ansp = "40";
		else if (c == 'g') ansp = "41";
		else if (c == 'G') ansp = "42";
		else if (c == 'h') ansp = "43";
		else if (c == 'H') ansp = "44";
		else if (c == 'j') ansp = "45";
		else if (c == 'J') ansp = "46";
		else if (c == 'k') ansp = "47";
		else if (c == 'l') ansp = "48";
		else if (c == 'L') ansp = "49";
		else if (c == 'z') ansp = "50";
		else if (c == 'Z') ansp = "51";
		else if (c == 'x') ansp = "52";
		else if (c == 'c') ansp = "53";
		else if (c == 'C') ansp = "54";
		else if (c == 'v') ansp = "55";
		else if (c == 'V') ansp = "56";
		else if (c == 'b') ansp = "57";
		else if (c == 'B') ansp = "58";
		else if (c == 'n') ansp = "59";
		else if (c == 'm') ansp = "60";
		else ansp = "99";
		return ansp;
	}
	// Update is called once per frame
	void Update () {
		// Escape closes the advert dialog if it is open, otherwise toggles the quit dialog.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if (CanADS.enabled) CanADS.enabled=false;else
			if (CanQuit.enabled==false) CanQuit.enabled=true;else CanQuit.enabled=false;
        }
        // & binds tighter than &&, so SF is only read once a Play button has set ClickNext and
        // assigned SF.
        if (ClickNext1 && SF.alpha > 0.99f & !KTFadeOut) { KTFadeOut = true; SceneManager.LoadScene("Scene1"); }
        if (ClickNext0 && SF.alpha > 0.99f & !KTFadeOut) { KTFadeOut = true; SceneManager.LoadScene("Scene1"); }

        // The timer runs even without a preview; PlayMusic resets it, which gives the one-second
        // lead-in.
        TGBatDauPlay += Time.deltaTime;
        if (KTPlayMusic==true && TGBatDauPlay>1.000f) {
			Duration += Time.deltaTime;
			// Duration drops back to 0 instead of subtracting the interval, so each step lasts at
			// least TocDoPlay plus part of a frame.
			if (Duration > TocDoPlay) {
				Duration = 0;
                PhatNhac();
            }
        }
    }
	Vector2 GridPos;

	/// <summary>
	/// Rebuilds the list: it reads titles and artists for songs 1 to 10 from the first ten blocks,
	/// orders them into ThuTuBai by the saved sort mode, then writes text, heart and button states
	/// into slots 1 to 10. ThuTuBai[slot] is the song id shown in that slot.
	/// </summary>
	public void SetHienBai () {
		GameObject.Find ("Grid").transform.position = GridPos;
        SetTenBai = new string[TongSoBaiHat];
        SetNgheSi = new string[TongSoBaiHat];
        ThuTuBai = new int[TongSoBaiHat];
        TextAsset txtAsset = (TextAsset)Resources.Load("input");
        tr = new StringReader(txtAsset.text);
        Text tmpText;
        string s1;
        // Skips the id, tempo and note lines, so the first ten blocks must be songs 1 to 10 in
        // order.
        for (int i = 1; i < TongSoBaiHat; i++)
        {
            s1 = tr.ReadLine();
			ThuTuBai [i] = i;
            s1 = tr.ReadLine(); s1 = tr.ReadLine();
            SetTenBai[i] = s1;
            s1 = tr.ReadLine();
            SetNgheSi[i] = s1;
            s1 = tr.ReadLine();
            
        }
		for (int i = 1; i < TongSoBaiHat; i++) {
            ThuTuBai [i] = i;
        }
		// Each sort passes over the slots; for each i, j runs down from the end and swaps whenever
		// j should come first, so slot i ends with the best remaining song. Mode 1 orders by
		// title.
		if (PlayerPrefs.GetInt ("CachSapXep") == 1) {
			for (int i = 1; i < TongSoBaiHat; i++) {
				for (int j = TongSoBaiHat - 1; j > i; j--) {
					if (string.CompareOrdinal (SetTenBai [ThuTuBai [j]], SetTenBai [ThuTuBai [i]]) < 0) {
						tempi = ThuTuBai [i];
						ThuTuBai [i] = ThuTuBai [j];
						ThuTuBai [j] = tempi;
					}
				}
			}
		} else if (PlayerPrefs.GetInt ("CachSapXep") == 2) {
			for (int i = 1; i < TongSoBaiHat; i++) {
				for (int j = TongSoBaiHat - 1; j > i; j--) {
					if (string.CompareOrdinal (SetNgheSi [ThuTuBai [j]] + SetTenBai [ThuTuBai [j]], SetNgheSi [ThuTuBai [i]] + SetTenBai [ThuTuBai [i]]) < 0) {
						tempi = ThuTuBai [i];
						ThuTuBai [i] = ThuTuBai [j];
						ThuTuBai [j] = tempi;
					}
				}
			}
		} else if (PlayerPrefs.GetInt ("CachSapXep") == 3) {
			for (int i = 1; i < TongSoBaiHat; i++) {
				ThuTuBai [i] = TongSoBaiHat - i;
			}
		} else if (PlayerPrefs.GetInt ("CachSapXep") == 4) {
			for (int i = 1; i < TongSoBaiHat; i++) {
				for (int j = TongSoBaiHat - 1; j > i; j--) {
					if ((PlayerPrefs.GetInt ("Favorite" + ThuTuBai [i].ToString ()) == 0 && PlayerPrefs.GetInt ("Favorite" + ThuTuBai [j].ToString ()) == 1) || (PlayerPrefs.GetInt ("Favorite" + ThuTuBai [i].ToString ()) == 1 && PlayerPrefs.GetInt ("Favorite" + ThuTuBai [j].ToString ()) == 1 && string.CompareOrdinal (SetTenBai [ThuTuBai [j]], SetTenBai [ThuTuBai [i]]) < 0)) {
						tempi = ThuTuBai [i];
						ThuTuBai [i] = ThuTuBai [j];
						ThuTuBai [j] = tempi;
					}
				}
			}
		} else if (PlayerPrefs.GetInt ("CachSapXep") == 5) {
			for (int i = 1; i < TongSoBaiHat; i++) {
				for (int j = TongSoBaiHat - 1; j > i; j--) {
					if ((PlayerPrefs.GetInt ("Buy" + ThuTuBai [i].ToString ()) == 0 && PlayerPrefs.GetInt ("Buy" + ThuTuBai [j].ToString ()) > 0) || (PlayerPrefs.GetInt ("Buy" + ThuTuBai [i].ToString ()) > 0 && PlayerPrefs.GetInt ("Buy" + ThuTuBai [j].ToString ()) > 0 && string.CompareOrdinal (SetTenBai [ThuTuBai [j]], SetTenBai [ThuTuBai [i]]) < 0)) {
						tempi = ThuTuBai [i];
						ThuTuBai [i] = ThuTuBai [j];
						ThuTuBai [j] = tempi;
					}
				}
			}
        } else if (PlayerPrefs.GetInt ("CachSapXep") == 6)
        {
            for (int i = 1; i < TongSoBaiHat; i++)
            {
                for (int j = TongSoBaiHat - 1; j > i; j--)
                {
                    if ((string.CompareOrdinal(SetNgheSi[ThuTuBai[i]], PlayerPrefs.GetString("Artist")) != 0) && (string.CompareOrdinal(SetNgheSi[ThuTuBai[j]], PlayerPrefs.GetString("Artist")) == 0))
                    {
                        tempi = ThuTuBai[i];
                        ThuTuBai[i] = ThuTuBai[j];
                        ThuTuBai[j] = tempi;
                    }
                }
            }
        }
        for (int i = 1; i < TongSoBaiHat; i++) {
			tmpText = GameObject.Find ("SongName" + i.ToString ()).GetComponent<Text> ();
			tmpText.text =SetTenBai[ThuTuBai[i]];
			tmpText = GameObject.Find ("ArtiName" + i.ToString ()).GetComponent<Text> ();
			tmpText.text =SetNgheSi[ThuTuBai[i]];
			tmpText = GameObject.Find ("SongCode" + i.ToString ()).GetComponent<Text> ();
			// SongCode shows the song id, not the slot number.
			tmpText.text =ThuTuBai[i].ToString();
            if (PlayerPrefs.GetInt("Favorite" + ThuTuBai[i].ToString()) == 1)
            {
				GameObject.Find ("Favorite" + i.ToString ()).GetComponent<Image> ().sprite = Favo;
            }
            else
            {
				GameObject.Find ("Favorite" + i.ToString ()).GetComponent<Image> ().sprite = UnFavo;
            }
            // Unbought songs show Buy and Try, and bought songs show Play plus a star.
            // raycastTarget follows visibility, so hidden buttons cannot be clicked.
            if (PlayerPrefs.GetInt("Buy" + ThuTuBai[i].ToString()) == 0)
            {
				btt = GameObject.Find ("ButtoBuy" + i.ToString ()).GetComponent<Button> ();
				btt.image.enabled = true;
				btt.image.raycastTarget = true;
				btt = GameObject.Find ("ButtPlay" + i.ToString ()).GetComponent<Button> ();
				btt.image.enabled = false;
				btt.image.raycastTarget = false;
				btt = GameObject.Find ("ButtoTry" + i.ToString ()).GetComponent<Button> ();
				btt.image.enabled = true;
				btt.image.raycastTarget = true;
            }
            else
            {
				btt = GameObject.Find ("ButtoBuy" + i.ToString ()).GetComponent<Button> ();
				btt.image.enabled = false;
				btt.image.raycastTarget = false;
				btt = GameObject.Find ("ButtPlay" + i.ToString ()).GetComponent<Button> ();
				btt.image.enabled = true;
				btt.image.raycastTarget = true;
				btt = GameObject.Find ("ButtoTry" + i.ToString ()).GetComponent<Button> ();
				btt.image.enabled = false;
				btt.image.raycastTarget = false;
				// Buy values outside 1 to 4 would index StarBuy out of range.
				GameObject.Find ("ImageSta" + i.ToString ()).GetComponent<Image> ().sprite = StarBuy[PlayerPrefs.GetInt("Buy" + ThuTuBai[i].ToString())-1];
            }

        }
    }
	public void ReSort() {
		CanSort.enabled=true;
    }
	public void ButtonCC(){
    }
	/// <summary>
	/// Buying costs 999 diamonds. The clicked slot is read from the button name, mapped through
	/// ThuTuBai to the song id, and marked Buy=1. This slot's buttons switch at once; its star
	/// appears on the next SetHienBai. Without enough diamonds the advert offer opens.
	/// </summary>
	public void ButtonBuyCL() {
		if (PlayerPrefs.GetInt ("Diamonds") >= 999) {
			string NumBut = EventSystem.current.currentSelectedGameObject.name.Substring (8, EventSystem.current.currentSelectedGameObject.name.Length - 8);
			imt = GameObject.Find ("ButtoBuy" + NumBut).GetComponent<Image> ();
			imt.enabled = false;
			btt = GameObject.Find ("ButtPlay" + NumBut).GetComponent<Button> ();
			btt.image.enabled = true;
			btt.image.raycastTarget = true;
			imt = GameObject.Find ("ButtoTry" + NumBut).GetComponent<Image> ();
			imt.enabled = false;

			PlayerPrefs.SetInt ("Buy" + ThuTuBai [int.Parse (NumBut)].ToString (), 1);
			PlayerPrefs.SetInt("Diamonds",PlayerPrefs.GetInt("Diamonds")-999);
			txt.text = PlayerPrefs.GetInt ("Diamonds").ToString ();
			BuyS.Play ();
		} else
			CanADS.enabled = true;
	}
	/// <summary>
	/// Previews the song in the clicked slot inside the menu.
	/// </summary>
	public void ButtonListenCL() {
		string NumBut = EventSystem.current.currentSelectedGameObject.name.Substring (8, EventSystem.current.currentSelectedGameObject.name.Length - 8);
		PlayerPrefs.SetInt ("BaiChon", ThuTuBai [int.Parse (NumBut)]);
		PlayMusic ();
	}
	/// <summary>
	/// Try=0 tells the next scene this is a normal play of the chosen song; loading waits for the
	/// fade in Update.
	/// </summary>
	public void ButtonPlayCL() {
		string NumBut = EventSystem.current.currentSelectedGameObject.name.Substring (8, EventSystem.current.currentSelectedGameObject.name.Length - 8);
		PlayerPrefs.SetInt ("Try", 0);
		
		PlayerPrefs.SetInt ("BaiChon", ThuTuBai [int.Parse (NumBut)]);

		ClickNext0 = true; SF = GameObject.Find("ImageFade").GetComponent<ScriptFade>();
        SF.BeginFade(1);
    }
	/// <summary>
	/// Toggles the saved favourite flag for the song in the slot and swaps that slot's heart
	/// sprite; the list is not re-sorted.
	/// </summary>
	public void ButtonFavoriteCL() {
		string NumBut = EventSystem.current.currentSelectedGameObject.name.Substring (8, EventSystem.current.currentSelectedGameObject.name.Length - 8);
		if (PlayerPrefs.GetInt ("Favorite" + ThuTuBai [int.Parse (NumBut)]) == 0) {
			PlayerPrefs.SetInt ("Favorite" + ThuTuBai[int.Parse(NumBut)], 1);
			GameObject.Find ("Favorite" + NumBut).GetComponent<Image> ().sprite = Favo;
        }
        else
        {
			PlayerPrefs.SetInt ("Favorite" + ThuTuBai[int.Parse(NumBut)], 0);
			GameObject.Find ("Favorite" + NumBut).GetComponent<Image> ().sprite = UnFavo;
        }
    }

	/// <summary>
	/// Sort buttons carry their number after a 7-character prefix. Numbers below 6 select that mode
	/// directly. Any higher number selects artist mode 6 and saves the text of the matching
	/// SortName label as the artist.
	/// </summary>
	public void SortBttCL() {
		string NumBut = EventSystem.current.currentSelectedGameObject.name.Substring (7, EventSystem.current.currentSelectedGameObject.name.Length - 7);
		CanSort.enabled = false;
		if (int.Parse(NumBut) < 6)
			PlayerPrefs.SetInt ("CachSapXep", int.Parse (NumBut));
		else {
			PlayerPrefs.SetInt ("CachSapXep", 6);
			PlayerPrefs.SetString ("Artist", GameObject.Find ("SortName" + NumBut).GetComponent<Text> ().text);
		}
		SetHienBai ();
	}

	/// <summary>
	/// Stores the song first; if a rewarded video is ready it is shown and onRewardedVideoEvent
	/// starts the try. Otherwise only a load is requested, and the user has to tap again once it is
	/// ready.
	/// </summary>
	public void ButtonTryCL() {
		KTHienVideo = true;

		string NumBut = EventSystem.current.currentSelectedGameObject.name.Substring (8, EventSystem.current.currentSelectedGameObject.name.Length - 8);

		PlayerPrefs.SetInt ("BaiChon", ThuTuBai [int.Parse (NumBut)]);

		if (admob.Admob.Instance().isRewardedVideoReady()) {
			admob.Admob.Instance().showRewardedVideo();
		} else {
			admob.Admob.Instance().loadRewardedVideo("ADMOB_REWARDED_UNIT_ID");
		}
	}
	public void ButtonFavoriteMenu() {
		PlayerPrefs.SetInt ("CachSapXep", 4);
		SetHienBai ();
	}
	public void MoreSongClick() {
		SetHienBai ();
		CanSong.enabled = true;
	}

	/// <summary>
	/// Opens the offer to watch an advert for diamonds; AdsYesCL and AdsNoCL close it.
	/// </summary>
	public void WatchADSCL() {
		CanADS.enabled = true;
	}

	public void AdsNoCL() {
		CanADS.enabled = false;
	}
	public void InApp1CL() {
	}
	public void InApp2CL() {
	}
	public void QuitCL() {
		Application.Quit();
	}
	public void QuitMeNu() {
		CanQuit.enabled = true;
	}
	public void ResumeClick() {
		CanQuit.enabled = false;
	}
	public void MoreGameClick() {
		Application.OpenURL("https://play.google.com/store/apps/developer?id=BeldaVio");
	}
	/// <summary>
	/// Each yes raises SoLanYes, which keeps the rating dialog from opening again on later starts.
	/// </summary>
	public	void YesEd() {
		PlayerPrefs.SetInt ("SoLanYes", PlayerPrefs.GetInt ("SoLanYes") + 1);
		Application.OpenURL ("market://details?id=beldavio.pianokpoptiles");
		CanED.enabled = false;
	}
	/// <summary>
	/// After the second no, the check in Start no longer opens the dialog.
	/// </summary>
	public	void NoEd() {
		CanED.enabled = false;
		PlayerPrefs.SetInt ("SoLanNo", PlayerPrefs.GetInt ("SoLanNo") + 1);
	}
	/// <summary>
	/// Asks for sign-in first. game is only set in onGoogleEvent after a successful sign-in, so
	/// until then nothing is submitted or shown. Both high scores are submitted, and the easy board
	/// is shown.
	/// </summary>
	public void TopClick() {
		googleService.sign(null);
		if(game != null){
			game.submitLeaderboardScore(GPGSIds.leaderboard_top_hard, PlayerPrefs.GetInt("HardHighScore"));
			game.submitLeaderboardScore(GPGSIds.leaderboard_top_easy, PlayerPrefs.GetInt("EasyHighScore"));
			game.showLeaderboard(GPGSIds.leaderboard_top_easy);
		}
	}
	public void RateClick() {
		Application.OpenURL ("market://details?id=beldavio.pianoexotiles");
	}
	/// <summary>
	/// EasyMode 1 selects easy and 0 selects hard for the next scene.
	/// </summary>
	public void Play0() {
		PlayerPrefs.SetInt ("EasyMode", 1);
        ClickNext0 = true; SF = GameObject.Find("ImageFade").GetComponent<ScriptFade>();
        SF.BeginFade(1);
    }
	public void Play1() {
		PlayerPrefs.SetInt ("EasyMode", 0);
		ClickNext1 = true; SF = GameObject.Find("ImageFade").GetComponent<ScriptFade>();
        SF.BeginFade(1);
    }
	/// <summary>
	/// When an interstitial is ready, this calls the load handler directly with onAdLoaded so both
	/// cases share one path. Otherwise it requests a load, and the handler acts when the load event
	/// arrives.
	/// </summary>
	public void AdsYesCL() {
		KTHienAd = true;
		if (admob.Admob.Instance().isInterstitialReady()) {
			onInterstitialEvent(AdmobEvent.onAdLoaded, "ready");
		}else{
			admob.Admob.Instance().loadInterstitial();
		}
		CanADS.enabled = false;
    }

	/// <summary>
	/// Shows the interstitial and grants 100 diamonds when it is shown, not when it is closed.
	/// Clearing KTHienAd limits this to one grant per request.
	/// </summary>
	private void onInterstitialEvent( string eventName, string msg ){
		Debug.Log( "handler onAdmobEvent//-" + eventName + "   " + msg );
		if (eventName == AdmobEvent.onAdLoaded && KTHienAd) {
			admob.Admob.Instance().showInterstitial();
			PlayerPrefs.SetInt ("Diamonds", PlayerPrefs.GetInt ("Diamonds") + 100);
			txt.text = PlayerPrefs.GetInt ("Diamonds").ToString ();
			BuyS.Play ();
			KTHienAd = false;
		}
			
	}

	private void onBannerEvent( string eventName, string msg ){
		Debug.Log( "handler onAdmobBannerEvent//-" + eventName + "   " + msg );
	}

	private void onRewardedVideoEvent( string eventName, string msg ){
		Debug.Log( "handler onRewardedVideoEvent//-" + eventName + "   " + msg );
		// Only the onRewarded event, after a tap on Try, sets Try=1 and starts the fade into
		// Scene1.
		if (KTHienVideo && eventName==AdmobEvent.onRewarded) {
			PlayerPrefs.SetInt ("Try", 1);
			ClickNext0 = true; SF = GameObject.Find("ImageFade").GetComponent<ScriptFade>();
			SF.BeginFade(1);
		}
	}

    /// <summary>
    /// On successful room creation, parses the JSON payload and keeps the object and its "roomID"
    /// string.
    /// </summary>
    private void onRTGameEvent(string eventName, string data)
    {

        Debug.Log(eventName + "----###------" + data);
        if (eventName == RTGameEvent.onRoomCreatedSuccess)
        {
            room = LitJson.JsonMapper.ToObject(data);
            roomID = (string)room["roomID"];

        }
    }

    /// <summary>
    /// Sign-in success is the only place game is assigned and its handlers attached.
    /// </summary>
    private void onGoogleEvent(string eventName, string data)
    {
        Debug.Log(eventName + "----***-------" + data);
        if (eventName == GoogleServiceEvent.onSignInSuccess)
        {
            game = GoogleGame.Instance();
            game.gameEventHandler += onGameEvent;
            game.snapshotDataHandler += onSnapshotLoaded;
            game.rtgameEventHandler += onRTGameEvent;
        }
    }

    private void onSnapshotLoaded(string snapmeta, byte[] data)
    {
        // The snapshot bytes are read as UTF-8 text and only logged.
        string innercode = System.Text.Encoding.UTF8.GetString(data);
        // data was the byte[] saved in snapshot
        Debug.Log("saved game content:" + innercode);
    }

    /// <summary>
    /// Waiting for the end of the frame lets ReadPixels copy the finished screen. The PNG of the
    /// full screen is saved as the snapshot image, with the fixed JSON string as its data; game
    /// must already be set.
    /// </summary>
    private IEnumerator saveGameSnapshot()
    {
        yield return new WaitForEndOfFrame();
        Rect rect = new Rect(0, 0, Screen.width, Screen.height);
        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(rect, 0, 0);
        screenShot.Apply();
        byte[] bytes = screenShot.EncodeToPNG();

        string descrip = "{'score':20,'player':'sampleplayer01'}";
        game.saveSnapshot("secondsnapshot", bytes, System.Text.Encoding.UTF8.GetBytes(descrip));

        yield return null;
    }

    /// <summary>
    /// Logs snapshot results only when the JSON "status" equals GameConst.RESULT_OK; other events
    /// and statuses are ignored.
    /// </summary>
    private void onGameEvent(string eventName, string data)
    {
        Debug.Log(eventName + "------&&-----" + data);
        if (eventName == GameEvent.onLoadSnapshotMetasResult)
        {
            LitJson.JsonData json = LitJson.JsonMapper.ToObject(data);
            if ((int)json["status"] == GameConst.RESULT_OK)
            {
                LitJson.JsonData snapshotList = json["data"];
                for (int index = 0; index < snapshotList.Count; index++)
                {
                    Debug.Log("snapshotID " + snapshotList[index]["snapshotID"] + "  uniqueName " + snapshotList[index]["uniqueName"]);
                }
            }
        }
        else if (eventName == GameEvent.onShowSnapshotsResult)
        {
            LitJson.JsonData json = LitJson.JsonMapper.ToObject(data);
            if ((int)json["status"] == GameConst.RESULT_OK)
            {
                LitJson.JsonData snapshot = json["data"];
                Debug.Log("snapshotID " + snapshot["snapshotID"] + "  uniqueName " + snapshot["uniqueName"]);
            }
        }
        else if (eventName == GameEvent.onSaveSnapshotResult)
        {
            LitJson.JsonData json = LitJson.JsonMapper.ToObject(data);

            if ((int)json["status"] == GameConst.RESULT_OK)
            {
                LitJson.JsonData newSnapshot = json["data"];
                // Sets "owner" on the parsed copy only, so the change reaches the log and nothing
                // else.
                newSnapshot["owner"] = "ownerdelete";
                Debug.Log("save data " + newSnapshot.ToJson());
                Debug.Log("snapshotID " + newSnapshot["snapshotID"] + "  uniqueName " + newSnapshot["uniqueName"]);
            }
        }
    }

	/// <summary>
	/// Song id used by setChonBai to pick the block; copied from BaiChon in PlayMusic.
	/// </summary>
	private int BaiChon_Id;
	public int[] MotHai;
	public int DoDaiBai;
	private StringReader tr;
	private string TenBai;
	private string NgheSi;
	private int Tempo;
	/// <summary>
	/// Holds the split note line after setChonBai and the digit-pair form after Init; one entry per
	/// step.
	/// </summary>
	public string[] BaiDuocChon;
    /// <summary>
    /// Index of the next step PhatNhac plays; wraps at DoDaiBai.
    /// </summary>
    private int BienChay;
    private Text textSong;
	private float Duration;
    private bool KTPlayMusic=false;
    private float TGBatDauPlay = 0;
    private com.google.game.GoogleServce googleService;
    private com.google.game.GoogleGame game;
    private string[] SetTenBai;
    private string[] SetNgheSi;
    /// <summary>
    /// Maps slot number (1 to 10) to song id; button handlers use it to turn a clicked slot into a
    /// song.
    /// </summary>
    private int[] ThuTuBai;
	private int tempi;
	private string temps;

	private LitJson.JsonData room;
	private string roomID;
}

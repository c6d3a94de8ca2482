/*
 * Drives the main menu scene of a Unity game: sliding panels for settings, help, modes, score
 * ranges, upgrades and an extra store-link panel, plus sound and music toggles, spending of saved
 * XP, and the hand-off to a game scene. Start seeds PlayerPrefs defaults through Datasheet on a
 * first run, restores the toggles, reports Play Games achievements and any pending leaderboard
 * score, and loads upgrade levels, mode flags and XP into uarray, modesarray and xp. Each purchase
 * method changes those fields and writes them back through Datasheet in the same call. Panels open
 * with MenuShow and close with MenuHide. Picking a mode leads through ShowPoints to StartPoints,
 * which saves the chosen range and loads the scene in GotoLevel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Flown forward together with cube by GotoLevel before the next scene is activated.
    /// </summary>
    public Camera maincamera;
    public AudioSource shuh1;
    public AudioSource shuh2;
    public AudioSource theme;
    public AudioSource click;
    /// <summary>
    /// Awake instantiates this prefab only when no object named AudioTheme(Clone) exists, then
    /// points theme at that object, replacing any inspector value of theme.
    /// </summary>
    public AudioSource themeprefab;
    public AudioSource yesbuy;
    public AudioSource nobuy;
    public Canvas settingscanv;
    public Canvas modescanvas;
    public Canvas menucanvas;
    public Canvas helpcanvas;
    public Canvas pointscanv;
    public Canvas upgradecanv;
    public Canvas zfcanv;
    /// <summary>
    /// Each panel below rests at local y = 426, its hidden spot, which Start sets and MenuHide
    /// returns to; MenuShow slides it down to the origin.
    /// </summary>
    public RectTransform settingspanel;
    public RectTransform modespanel;
    public RectTransform helppanel;
    public RectTransform pointspanel;
    public RectTransform upgradepanel;
    public RectTransform zfpanel;
    public Image soundpic;
    public Image musicpic;
    public Image upic1;
    public Image upic2;
    public Image upic3;
    public Image upic4;
    public Image upic5;
    public Image upic6;
    public Image upic7;
    /// <summary>
    /// XP, upgrade levels, mode flags and scores go in and out of this as strings and are parsed
    /// here with int.Parse.
    /// </summary>
    public Datasheet datasheet;
    public Text soundstext;
    public Text musictext;
    public Text points1;
    public Text points2;
    public Text points3;
    public Text points4;
    public Text ucost1;
    public Text ucost2;
    public Text ucost3;
    public Text ucost4;
    public Text ucost5;
    public Text ucost6;
    public Text ucost7;
    public Text xppoints;
    public Text text10100;
    public Text text100500;
    public Text text500999;
    public Text textmode2;
    public Text textmode3;
    public Text textmode4;
    public Text modesxp;
    public Text pointsxp;
    /// <summary>
    /// Turned by RotateMeNow in 90-degree steps separated by 2-second pauses, with no end.
    /// </summary>
    public Transform hexes;
    public Transform cube;
    public Button but10100;
    public Button but100500;
    public Button but500999;
    public Button butmode3;
    public Button butmode4;
    /// <summary>
    /// langdata is read by position: as used here, 0 and 1 are the music on and off labels, 2 and 3
    /// the sound on and off labels, 4 the XP prefix, 5 and 6 prefixes put before the xN values, 7
    /// the unlock price prefix and 8 the label of a fully upgraded item.
    /// </summary>
    public Translate1 locale;
    public GoogleAnalyticsV4 analytics;

    /// <summary>
    /// Seven upgrade levels as strings "0" to "10", replaced in Start by splitting the saved
    /// Upgrades value; index i belongs to Upgrade(i+1), upic(i+1) and ucost(i+1).
    /// </summary>
    private string[] uarray = new string[7];
    /// <summary>
    /// Eight unlock flags where "1" means unlocked: indices 0 and 1 unlock Mode3 and Mode4, and
    /// indices 2 to 7 unlock the 100-500 and 500-999 ranges of Scene1, Scene2 and Scene3 in pairs.
    /// Replaced in Start by splitting the saved Modes value.
    /// </summary>
    private string[] modesarray = new string[8];
    /// <summary>
    /// Mirrors the Sound preference (1 or 0); sound effects play only while this is true.
    /// </summary>
    private bool soundson;
    private bool musicon;
    /// <summary>
    /// Time.time after which Update next decrements the rolling numbers; starting at 0 makes the
    /// first tick happen on the first frame.
    /// </summary>
    private float timetoroll;
    /// <summary>
    /// In-memory copy of the saved XP, parsed in Start; each purchase subtracts from it and saves
    /// the new value at once.
    /// </summary>
    private int xp;

    void Awake()
    {
        // Unity names an instantiated copy with a (Clone) suffix, so this lookup finds the object
        // left from an earlier visit to the menu and only the first load creates one; the lookup
        // right after Instantiate relies on the same naming.
        if (GameObject.Find("AudioTheme(Clone)") == null)
        {
            Instantiate(themeprefab, themeprefab.transform.position, themeprefab.transform.rotation);
        }
        theme = GameObject.Find("AudioTheme(Clone)").GetComponent<AudioSource>();
        // Keeps the music object alive across scene loads, so the theme carries on during a game
        // scene and is found again when the menu reloads.
        DontDestroyOnLoad(theme);
        // Analytics sits on the same persistent object; a session start and a Main Menu screen hit
        // are sent on each menu load.
        analytics =  GameObject.Find("AudioTheme(Clone)").GetComponent<GoogleAnalyticsV4>();
        analytics.StartSession();
        analytics.LogScreen("Main Menu");

    }


    void Start()
    {

        // Stops the device screen from sleeping.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Parks every panel at its hidden height before any MenuShow runs; MenuShow counts its
        // 426-unit slide from here.
        settingspanel.transform.localPosition = new Vector3(0, 426f, 0);
        modespanel.transform.localPosition = new Vector3(0, 426f, 0);
        helppanel.transform.localPosition = new Vector3(0, 426f, 0);
        pointspanel.transform.localPosition = new Vector3(0, 426f, 0);
        upgradepanel.transform.localPosition = new Vector3(0, 426f, 0);
        zfpanel.transform.localPosition = new Vector3(0, 426f, 0);

        // A missing XP key marks a first run: scores, XP, seven upgrade levels and eight mode
        // flags are seeded with zeros so the Split and int.Parse calls below have data.
        if (!PlayerPrefs.HasKey("XP"))
        {
            datasheet.SaveMyPrefs("Highscore", "0");
            datasheet.SaveMyPrefs("Bestscore", "0");
            datasheet.SaveMyXP("0");
            datasheet.SaveMyPrefs("Upgrades", "0,0,0,0,0,0,0");
            datasheet.SaveMyPrefs("Modes", "0,0,0,0,0,0,0,0");
        }

        // Checked on its own, so a save that has XP but lacks this key still gets mode scores of
        // 0; Highscore is reset to "0" here too, which clears any pending leaderboard report.
        if (!PlayerPrefs.HasKey("ScoreMode2"))
        {
            datasheet.SaveMyPrefs("Highscore", "0");
            datasheet.SaveScore("Mode2", "0");
            datasheet.SaveScore("Mode3", "0");
            datasheet.SaveScore("Mode4", "0");
        }

        /// SOUNDS/MUSIC =================
        if (PlayerPrefs.HasKey("Sound"))
        {

            // Music is read only inside this branch; GetInt returns 0 for a missing key, so a save
            // with Sound but no Music starts with music off.
            if (PlayerPrefs.GetInt("Sound") == 1)
            {
                soundson = true;
            }
            else
            {
                soundson = false;
            }

            if (PlayerPrefs.GetInt("Music") == 1)
            {
                musicon = true;
            }
            else
            {
                musicon = false;
            }
        }
        else
        {
            // With no stored Sound key, both toggles default to on and are stored as 1.
            PlayerPrefs.SetInt("Sound", 1);
            PlayerPrefs.SetInt("Music", 1);
            soundson = true;
            musicon = true;
        }


        // Only the off state swaps sprites; in the on state each image keeps the sprite it already
        // has.
        if (soundson == false)
        {
            soundpic.sprite = Resources.Load<Sprite>("soundoff");
            soundstext.text = locale.langdata[3];
        }
        else
        {
            soundstext.text = locale.langdata[2];
        }

        if (musicon == false)
        {
            musicpic.sprite = Resources.Load<Sprite>("musicoff");
            musictext.text = locale.langdata[1];
        }
        else
        {
            musictext.text = locale.langdata[0];
        }

        // The theme object persists across scenes and may already be playing on return; Play on a
        // playing source would start the clip over.
        if ((musicon == true) && (!theme.isPlaying))
        {
            theme.Play();
        }
        /// SOUNDS/MUSIC =================


        /// ROLLER =======================
        points1.text = Random.Range(20, 999).ToString();
        // Random.Range with ints excludes the maximum, so each counter starts between 20 and 998;
        // Update then counts them down.
        points2.text = Random.Range(20, 999).ToString();
        points3.text = Random.Range(20, 999).ToString();
        points4.text = Random.Range(20, 999).ToString();
        // Starts the hex rotation loop, which keeps itself going through WaitforRotate.
        StartCoroutine(RotateMeNow(90f));
        /// ROLLER =======================

        if (!PlayerPrefs.HasKey("Tutorial"))
        {
            // The key is stored before the help panel opens, so it opens by itself only on the
            // first launch.
            PlayerPrefs.SetInt("Tutorial",1);
            ShowHelp();
        }


        // Default client configuration; InitializeInstance comes before Activate, which makes Play
        // Games the provider behind the Social calls below.
        PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(configuration);
        // make Play Games the active platform
        PlayGamesPlatform.DebugLogEnabled = false;
        PlayGamesPlatform.Activate();

        // The sign-in result is ignored; the achievement and score reports below are issued
        // straight after, whatever it turns out to be.
        Social.localUser.Authenticate((bool success) =>
        {
        });


        // ACHIVS ==============================

        if (datasheet.LoadMyPrefs("Upgrades") == "10,10,10,10,10,10,10")
        {
            // Every upgrade at level 10 qualifies; the report is sent again on each menu start
            // while the condition holds.
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_1", 100.0f, (bool success) =>
            {
            });
        }

       
        // All eight mode flags unlocked.
        if (datasheet.LoadMyPrefs("Modes") == "1,1,1,1,1,1,1,1")
        {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_2", 100.0f, (bool success) =>
            {
            });
        }
         

        // Compared against current unspent XP, so spending down below 3000 stops this report.
        if (int.Parse(datasheet.LoadMyXP()) >=  3000)
        {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_3", 100.0f, (bool success) =>
            {
            });
        }


        // A stored score of 100000 or more in any of the four score slots qualifies.
        if (int.Parse(datasheet.LoadMyPrefs("Bestscore")) >= 100000 || int.Parse(datasheet.LoadScore("Mode2")) >= 100000 || int.Parse(datasheet.LoadScore("Mode3")) >= 100000 || int.Parse(datasheet.LoadScore("Mode4")) >= 100000)
        {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_4", 100.0f, (bool success) =>
            {
            });
        }

        // LEADERBOARDS ==============================
      
   

        if (datasheet.LoadMyPrefs("Highscore") != "0")
        {
            // Highscore works as a pending-report marker: "0" means nothing to send, otherwise it
            // names the mode whose stored score goes to that mode's leaderboard. It is reset to
            // "0" only in the success callback, so a failed report is tried again on the next menu
            // start.
            switch (datasheet.LoadMyPrefs("Highscore"))
            {
                case "Mode2":
                    Social.ReportScore(int.Parse(datasheet.LoadScore("Mode2")), "YOUR_LEADERBOARD_ID_MODE2", (bool success) =>
                    {
                        if (success == true)
                        {
                            datasheet.SaveMyPrefs("Highscore", "0");
                        }
                    });
                    break;

                case "Mode3":
                    Social.ReportScore( int.Parse(datasheet.LoadScore("Mode3")), "YOUR_LEADERBOARD_ID_MODE3", (bool success) =>
                    {
                        if (success == true)
                        {
                            datasheet.SaveMyPrefs("Highscore", "0");
                        }
                    });
                    break;

                case "Mode4":
                    Social.ReportScore( int.Parse(datasheet.LoadScore("Mode4")), "YOUR_LEADERBOARD_ID_MODE4", (bool success) =>
                    {
                        if (success == true)
                        {
                            datasheet.SaveMyPrefs("Highscore", "0");
                        }
                    });
                    break;

            }
        }

        

        /// UPGRADES =====================
        uarray = datasheet.LoadMyPrefs("Upgrades").Split(',');
        // Sprite names are built from the level, "upgrade0" to "upgrade10".
        upic1.sprite = Resources.Load<Sprite>("upgrade" + uarray[0]);
        upic2.sprite = Resources.Load<Sprite>("upgrade" + uarray[1]);
        upic3.sprite = Resources.Load<Sprite>("upgrade" + uarray[2]);
        upic4.sprite = Resources.Load<Sprite>("upgrade" + uarray[3]);
        upic5.sprite = Resources.Load<Sprite>("upgrade" + uarray[4]);
        upic6.sprite = Resources.Load<Sprite>("upgrade" + uarray[5]);
        upic7.sprite = Resources.Load<Sprite>("upgrade" + uarray[6]);

        // Level 10 is the cap and shows langdata[8] instead of a price. Otherwise the price is
        // (n+1)*100 + n*100 = 200n + 100: level 0 costs 100, level 4 costs 900, level 9 costs
        // 1900. Upgrade1 to Upgrade7 parse this label back as the price, so it has to hold that
        // number.
        if (uarray[0] == "10")
        {
            ucost1.text = locale.langdata[8];
        }
        else
        {
            ucost1.text = (((int.Parse(uarray[0]) + 1) * 100) + (int.Parse(uarray[0]) * 100)).ToString();
        }

        if (uarray[1] == "10")
        {
            ucost2.text = locale.langdata[8];
        }
        else
        {
            ucost2.text = (((int.Parse(uarray[1]) + 1) * 100) + (int.Parse(uarray[1]) * 100)).ToString();
        }

        if (uarray[2] == "10")
        {
            ucost3.text = locale.langdata[8];
        }
        else
        {
            ucost3.text = (((int.Parse(uarray[2]) + 1) * 100) + (int.Parse(uarray[2]) * 100)).ToString();
        }

        if (uarray[3] == "10")
        {
            ucost4.text = locale.langdata[8];
        }
        else
        {
            ucost4.text = (((int.Parse(uarray[3]) + 1) * 100) + (int.Parse(uarray[3]) * 100)).ToString();
        }

        if (uarray[4] == "10")
        {
            ucost5.text = locale.langdata[8];
        }
        else
        {
            ucost5.text = (((int.Parse(uarray[4]) + 1) * 100) + (int.Parse(uarray[4]) * 100)).ToString();
        }

        if (uarray[5] == "10")
        {
            ucost6.text = locale.langdata[8];
        }
        else
        {
            ucost6.text = (((int.Parse(uarray[5]) + 1) * 100) + (int.Parse(uarray[5]) * 100)).ToString();
        }

        if (uarray[6] == "10")
        {
            ucost7.text = locale.langdata[8];
        }

        else
        {
            ucost7.text = (((int.Parse(uarray[6]) + 1) * 100) + (int.Parse(uarray[6]) * 100)).ToString();
        }

        // Kept in xp from here on; the menus show it after the langdata[4] prefix.
        xp = int.Parse(datasheet.LoadMyXP());
        xppoints.text = locale.langdata[4]  +" " + xp;


        /// UPGRADES =====================

        ///  MODES  ==========
        modesarray = datasheet.LoadMyPrefs("Modes").Split(',');

    }

    void Update()
    {
        // Every 0.8 s each counter drops by one; a counter that starts at 20 needs 20 ticks, or 16
        // s, to reach 0.
        if (Time.time > timetoroll)
        {
            timetoroll = Time.time + 0.8f;
            points1.text = (int.Parse(points1.text) - 1).ToString();
            points2.text = (int.Parse(points2.text) - 1).ToString();
            points3.text = (int.Parse(points3.text) - 1).ToString();
            points4.text = (int.Parse(points4.text) - 1).ToString();
            
        }
        // A counter that reached 0 is rerolled between 20 and 998 in the same frame, so 0 does not
        // stay on screen.
        if (points1.text == "0") { points1.text = Random.Range(20, 999).ToString(); }
        if (points2.text == "0") { points2.text = Random.Range(20, 999).ToString(); }
        if (points3.text == "0") { points3.text = Random.Range(20, 999).ToString(); }
        if (points4.text == "0") { points4.text = Random.Range(20, 999).ToString(); }

    }

    /// <summary>
    /// Turns hexes about Vector3.back at 43 degrees per second, one step per frame, until myangle
    /// is covered; the last step is clipped so the total is exactly myangle. With 90 this takes
    /// about 2.1 s, then WaitforRotate waits 2 s and starts a new turn, so the two coroutines take
    /// turns and only one runs at a time.
    /// </summary>
    IEnumerator RotateMeNow(float myangle)
    {
        float currentAngle = 0f;
        while (true)
        {
            float step = 43 * Time.deltaTime;
            if (currentAngle + step > myangle)
            {
                step = myangle - currentAngle;
                hexes.Rotate(Vector3.back, step);
                StartCoroutine(WaitforRotate());
                break;
            }
            currentAngle += step;
            hexes.transform.Rotate(Vector3.back, step);
            yield return null;
        }
    }

    /// <summary>
    /// After a 2 s pause it starts the next 90-degree turn, closing the loop with RotateMeNow.
    /// </summary>
    IEnumerator WaitforRotate()
    {
        yield return new WaitForSeconds(2.0f);
        StartCoroutine(RotateMeNow(90f));
    }

        /// <summary>
        /// Flips soundson, swaps sprite and label and saves Sound as 0 or 1. The click plays only
        /// in the branch that turns sound on.
        /// </summary>
        public void SoundSwitch() // На кнопки
    {
        soundson = !soundson;
        if (soundson == false)
        {
            soundpic.sprite = Resources.Load<Sprite>("soundoff");
            soundstext.text = locale.langdata[3];
            PlayerPrefs.SetInt("Sound",0); 
        }
        else
        {
            click.Play();
            soundpic.sprite = Resources.Load<Sprite>("soundon");
            soundstext.text = locale.langdata[2];
            PlayerPrefs.SetInt("Sound", 1); 
        }
    }

    /// <summary>
    /// Flips musicon, stops or starts the persistent theme and saves Music; the click follows the
    /// sound toggle, not the music one.
    /// </summary>
    public void MusicSwitch() // На кнопки
    {
        musicon = !musicon;
        if (musicon == false)
        {
            musicpic.sprite = Resources.Load<Sprite>("musicoff");
            musictext.text = locale.langdata[1];
            theme.Stop();
            PlayerPrefs.SetInt("Music", 0);
        }
        else
        {
            if (soundson == true) { click.Play(); }
            musicpic.sprite = Resources.Load<Sprite>("musicon");
            musictext.text = locale.langdata[0];
            theme.Play();
            PlayerPrefs.SetInt("Music", 1);
        }
    }



    /// <summary>
    /// Opens the mode panel, which leads on to range selection and the game scene.
    /// </summary>
    public void StartGame() // На кнопки
    {
        if (soundson == true) { click.Play(); }
        ShowModes();
    }

    /// <summary>
    /// Application.Quit has no effect when running in the editor.
    /// </summary>
    public void ExitGame() // На кнопки
    {
        if (soundson == true) { click.Play(); }
        Application.Quit();
    }

    /// <summary>
    /// Switches locale to its RU data, then sets the sound and music labels from the current
    /// toggles, picking on or off text by index; the choice is saved under Lang as RU.
    /// </summary>
    public void RuLang()
    {
        if (soundson == true) { click.Play(); }
        locale.RuLang();

        if (soundson == true)
        {
            locale.sounds.text = locale.langdata[2];
        }
        else
        {
            locale.sounds.text = locale.langdata[3];
        }

        if (musicon == true)
        {
            locale.music.text = locale.langdata[0];
        }
        else
        {
            locale.music.text = locale.langdata[1];
        }

        PlayerPrefs.SetString("Lang", "RU");

    }

    /// <summary>
    /// Same as RuLang with the EN data, saving Lang as EN.
    /// </summary>
    public void EnLang()
    {
        if (soundson == true) { click.Play(); }
        locale.EnLang();

        if (soundson == true)
        {
            locale.sounds.text = locale.langdata[2];
        }
        else
        {
            locale.sounds.text = locale.langdata[3];
        }

        if (musicon == true)
        {
            locale.music.text = locale.langdata[0];
        }
        else
        {
            locale.music.text = locale.langdata[1];
        }

        PlayerPrefs.SetString("Lang", "EN");

    }

    /// <summary>
    /// Opens a store listing through Application.OpenURL with the market scheme.
    /// </summary>
    public void FeedBack()
    {
        if (soundson == true) { click.Play(); }
        Application.OpenURL("market://details?id=com.norravo.b1gger");

    }

    /// SETTINGS ======================
    IEnumerator MenuShow(Canvas canv, RectTransform panel)
    {
        // Moves the panel 40 units per frame toward the origin, so its speed depends on frame
        // rate. Since 426 = 10*40 + 26, the panel arrives on the 11th frame.
        canv.enabled = true;
        float distance = 0f;
        while (true)
        {
            float step = 40;
            // distance counts the requested steps, not the real position, so if the panel starts
            // nearer than 426 MoveTowards still stops it at the origin.
            if (distance + step > 426)
            {
                step = 426 - distance;
                panel.transform.localPosition = Vector3.MoveTowards(panel.transform.localPosition, new Vector3(0f, 0f, 0f), step);
                break;
            }
            distance += step;
            panel.transform.localPosition = Vector3.MoveTowards(panel.transform.localPosition, new Vector3(0f, 0f, 0f), step);
            yield return null;
        }
    }

    /// <summary>
    /// Slides the panel back up to y = 426 in 40-unit steps per frame: ten of 40, then one of 26.
    /// The canvas is disabled only once the panel is out of view, and Time.timeScale is set back to
    /// 1 at that moment.
    /// </summary>
    IEnumerator MenuHide(Canvas canv, RectTransform panel)
    {
        float distance = 0f;
        while (true)
        {
            float step = 40;
            if (distance + step > 426)
            {
                step = 426 - distance;
                panel.transform.localPosition = Vector3.MoveTowards(panel.transform.localPosition, new Vector3(0f, 426, 0f), step);
                canv.enabled = false;
                Time.timeScale = 1;
                break;
            }
            distance += step;
            panel.transform.localPosition = Vector3.MoveTowards(panel.transform.localPosition, new Vector3(0f, 426, 0f), step);
            yield return null;
        }
    }

    /// <summary>
    /// Panel openers play click and shuh1, closers click and shuh2, and only while sound is on.
    /// </summary>
    public void ShowSettings()
    {
        if (soundson == true) {
            click.Play();
            shuh1.Play();
        }

        StartCoroutine(MenuShow(settingscanv, settingspanel));
    }

    public void HideSettings()
    {
        if (soundson == true) {
            click.Play();
            shuh2.Play();
        }
        StartCoroutine(MenuHide(settingscanv, settingspanel));
    }
    /// SETTINGS ======================

    /// MODES =========================
    public void ShowModes()
    {
        // Redraws the mode panel from modesarray and xp each time it is called, so Mode3 and Mode4
        // call it again after a purchase to show the unlocked state.
        if (soundson == true)
        {
            click.Play();
            shuh1.Play();
        }


        modesxp.text = locale.langdata[4] + " " + xp;

        // DESC 2
        textmode2.text =  locale.langdata[5] + "х1\r\n" + locale.langdata[6] + "х1";

        // MODE 3
        if (modesarray[0] == "1")
        {
            // Unlocked Mode3 shows its hex sprite and description; locked, it shows the lock
            // sprite and the price 300, the same amount Mode3 charges.
            butmode3.GetComponent<Image>().sprite = Resources.Load<Sprite>("hex3");
            textmode3.text = locale.langdata[5] + "х2\r\n" + locale.langdata[6] + "х2";
        }
        else
        {
            butmode3.GetComponent<Image>().sprite = Resources.Load<Sprite>("lock");
            textmode3.text = locale.langdata[7] + "300";

        }

        // MODE 4
        if (modesarray[1] == "1")
        {
            // Same for Mode4, with the price 500 that Mode4 charges.
            butmode4.GetComponent<Image>().sprite = Resources.Load<Sprite>("hex4");
            textmode4.text = locale.langdata[5] + "х3\r\n" + locale.langdata[6] + "х3";
        }
        else
        {
            butmode4.GetComponent<Image>().sprite = Resources.Load<Sprite>("lock");
            textmode4.text = locale.langdata[7] + "500";
        }

        StartCoroutine(MenuShow(modescanvas, modespanel));
    }

    public void HideModes()
    {
        if (soundson == true)
        {
            click.Play();
            shuh2.Play();
        }
        StartCoroutine(MenuHide(modescanvas, modespanel));
    }


    /// <summary>
    /// Also opened by Start on the first launch.
    /// </summary>
    public void ShowHelp()
    {
        if (soundson == true) { click.Play(); shuh1.Play(); }

        StartCoroutine(MenuShow(helpcanvas, helppanel));
    }

    public void HideHelp()
    {
        if (soundson == true) { click.Play(); shuh2.Play(); }
        StartCoroutine(MenuHide(helpcanvas, helppanel));
    }

    /// <summary>
    /// Mode2 needs no unlock and goes straight to the range panel for Scene1.
    /// </summary>
    public void Mode2()
    {

        HideModes();
        ShowPoints("Scene1");
    }

    /// <summary>
    /// Opens the Scene2 range panel if modesarray[0] is set; otherwise tries to buy it for 300 XP.
    /// On success XP is saved before the flags, then ShowModes redraws the panel without the lock.
    /// With too little XP only nobuy plays and nothing changes.
    /// </summary>
    public void Mode3()
    {
        if (modesarray[0] == "1")
        {
            HideModes();
            ShowPoints("Scene2");
        }
        else
        {
            if (xp >= 300)
            {
                xp = xp - 300;
                datasheet.SaveMyXP(xp.ToString());
                modesarray[0] = "1";
                modesxp.text = locale.langdata[4] +" " + xp;
                datasheet.SaveMyPrefs("Modes", string.Join(",",modesarray));
                if (soundson == true) { yesbuy.Play(); }

                ShowModes();
            }
            else
            {
                if (soundson == true) { nobuy.Play(); }
            }
        }
    }

    /// <summary>
    /// Same as Mode3 for Scene3, using flag index 1 and a price of 500.
    /// </summary>
    public void Mode4()
    {
        if (modesarray[1] == "1")
        {
            HideModes();
            ShowPoints("Scene3");
        }
        else
        {
            if (xp >= 500)
            {
                xp = xp - 500;
                datasheet.SaveMyXP(xp.ToString());
                modesarray[1] = "1";
                modesxp.text = locale.langdata[4] +" " + xp;
                datasheet.SaveMyPrefs("Modes", string.Join(",", modesarray));
                if (soundson == true) { yesbuy.Play(); }

                ShowModes();
            }
            else
            {
                if (soundson == true) { nobuy.Play(); }
            }
        }
    }

    /// MODES =========================

    /// POINTS ========================
    public void ShowPoints(string level)
    {
        if (soundson == true)
        {
            click.Play();
            shuh1.Play();
        }

        // RemoveAllListeners before each AddListener keeps repeated calls from stacking handlers.
        // The lambdas capture level, so the buttons act for the scene this panel was opened with.
        // The 10-100 range is open in every scene.
        but10100.onClick.RemoveAllListeners();
        but10100.onClick.AddListener(() => StartPoints(level, "10-100"));

        pointsxp.text = locale.langdata[4] + " " + xp;
        text10100.text = locale.langdata[6] + "х1";

        // Each scene has its own two flags and prices: Scene1 uses indices 2 and 3 at 100 and 300,
        // Scene2 indices 4 and 5 at 300 and 500, Scene3 indices 6 and 7 at 500 and 800. A locked
        // button is bound to OpenPoints and an unlocked one to StartPoints; any other level leaves
        // both buttons as they were.
        switch (level)
        {
            case "Scene1":
                //MODE2
                if (modesarray[2] == "1")
                {
                    but100500.GetComponent<Image>().sprite = Resources.Load<Sprite>("points100500");
                    text100500.text = locale.langdata[6] + "х1.5";
                   
                    but100500.onClick.RemoveAllListeners();
                    but100500.onClick.AddListener(() => StartPoints(level, "100-500"));
                }
                else
                {
                    but100500.GetComponent<Image>().sprite = Resources.Load<Sprite>("lock");
                    text100500.text = locale.langdata[7] + "100";

                    but100500.onClick.RemoveAllListeners();
                    but100500.onClick.AddListener(() => OpenPoints(level, 100, 2));
                }

                if (modesarray[3] == "1")
                {
                    but500999.GetComponent<Image>().sprite = Resources.Load<Sprite>("points500999");
                    text500999.text = locale.langdata[6] + "х2";

                    but500999.onClick.RemoveAllListeners();
                    but500999.onClick.AddListener(() => StartPoints(level, "500-999"));
                }
                else
                {
                    but500999.GetComponent<Image>().sprite = Resources.Load<Sprite>("lock");
                    text500999.text = locale.langdata[7] + "300";

                    but500999.onClick.RemoveAllListeners();
                    but500999.onClick.AddListener(() => OpenPoints(level, 300, 3));
                }
                break;
            case "Scene2":
                //MODE3
                if (modesarray[4] == "1")
                {
                    but100500.GetComponent<Image>().sprite = Resources.Load<Sprite>("points100500");
                    text100500.text = locale.langdata[6] + "х1.5";

                    but100500.onClick.RemoveAllListeners();
                    but100500.onClick.AddListener(() => StartPoints(level, "100-500"));
                }
                else
                {
                    but100500.GetComponent<Image>().sprite = Resources.Load<Sprite>("lock");
                    text100500.text = locale.langdata[7] + "300";

                    but100500.onClick.RemoveAllListeners();
                    but100500.onClick.AddListener(() => OpenPoints(level, 300, 4));
                }

                if (modesarray[5] == "1")
                {
                    but500999.GetComponent<Image>().sprite = Resources.Load<Sprite>("points500999");
                    text500999.text = locale.langdata[6] + "х2";

                    but500999.onClick.RemoveAllListeners();
                    but500999.onClick.AddListener(() => StartPoints(level, "500-999"));
                }
                else
                {
                    but500999.GetComponent<Image>().sprite = Resources.Load<Sprite>("lock");
                    text500999.text = locale.langdata[7] + "500";

                    but500999.onClick.RemoveAllListeners();
                    but500999.onClick.AddListener(() => OpenPoints(level, 500, 5));
                }
                break;
            case "Scene3":
                //MODE4
                if (modesarray[6] == "1")
                {
                    but100500.GetComponent<Image>().sprite = Resources.Load<Sprite>("points100500");
                    text100500.text = locale.langdata[6] + "х1.5";

                    but100500.onClick.RemoveAllListeners();
                    but100500.onClick.AddListener(() => StartPoints(level, "100-500"));
                }
                else
                {
                    but100500.GetComponent<Image>().sprite = Resources.Load<Sprite>("lock");
                    text100500.text = locale.langdata[7] + "500";

                    but100500.onClick.RemoveAllListeners();
                    but100500.onClick.AddListener(() => OpenPoints(level, 500, 6));
                }

                if (modesarray[7] == "1")
                {
                    but500999.GetComponent<Image>().sprite = Resources.Load<Sprite>("points500999");
                    text500999.text = locale.langdata[6] + "х2";

                    but500999.onClick.RemoveAllListeners();
                    but500999.onClick.AddListener(() => StartPoints(level, "500-999"));
                }
                else
                {
                    but500999.GetComponent<Image>().sprite = Resources.Load<Sprite>("lock");
                    text500999.text = locale.langdata[7] + "800";

                    but500999.onClick.RemoveAllListeners();
                    but500999.onClick.AddListener(() => OpenPoints(level, 800, 7));
                }
                break;
        }

        StartCoroutine(MenuShow(pointscanv, pointspanel));
    }

    public void HidePoints()
    {
        if (soundson == true) { click.Play(); shuh2.Play(); }
        StartCoroutine(MenuHide(pointscanv, pointspanel));
    }

    /// <summary>
    /// Buys a locked range, with cost and index taken from the listener ShowPoints bound. Example:
    /// Scene2's 100-500 button with 350 XP leaves 50, sets modesarray[4] to "1" and saves both;
    /// ShowPoints then rebinds that button to StartPoints.
    /// </summary>
    public void OpenPoints(string level, int cost, int index)
    {
        if (xp >= cost)
        {
            xp = xp - cost;
            datasheet.SaveMyXP(xp.ToString());
            pointsxp.text = locale.langdata[4] + " " + xp;
            modesarray[index] = "1";
            datasheet.SaveMyPrefs("Modes", string.Join(",", modesarray));
            if (soundson == true) { yesbuy.Play(); }


            ShowPoints(level);
        }
        else
        {
            if (soundson == true) { nobuy.Play(); }
        }
    }

    /// <summary>
    /// Closes the range panel and starts the scene change; both coroutines run side by side.
    /// </summary>
    public void StartPoints(string level, string points)
    {
        HidePoints();
        StartCoroutine(GotoLevel(level, points));
        
    }
    /// POINTS ========================

    /// UPGRADES ======================
    public void ShowUpgrades()
    {
        if (soundson == true) { click.Play(); shuh1.Play(); }
        xppoints.text = locale.langdata[4] + " " + xp;
        StartCoroutine(MenuShow(upgradecanv, upgradepanel));
    }

    public void HideUpgrades()
    {
        if (soundson == true) { click.Play(); shuh2.Play(); }
        StartCoroutine(MenuHide(upgradecanv, upgradepanel));
    }

    /// <summary>
    /// Stores the chosen range under Points, then loads level in the background with activation
    /// held back. After 0.5 s the menu canvas is hidden and camera and cube move 1 unit per frame
    /// toward z = 244 and z = 170. After 244 frames of movement the loop lets the scene activate;
    /// the timing is per frame, so its length depends on frame rate.
    /// </summary>
    IEnumerator GotoLevel(string level, string points)
    {

        datasheet.SaveMyPrefs("Points", points);

        AsyncOperation ao = SceneManager.LoadSceneAsync(level);
        // With activation off the load stops short of switching scenes; setting it true at the end
        // of the flight finishes the switch.
        ao.allowSceneActivation = false;

        yield return new WaitForSeconds(0.5f);

        menucanvas.enabled = false;
        float distance = 0f;
        while (true)
        {
            float step = 1;
            if (distance + step > 244)
            {
                step = 244 - distance;
                maincamera.transform.localPosition = Vector3.MoveTowards(maincamera.transform.localPosition, new Vector3(0f, 0f, 244), step);
                cube.transform.localPosition = Vector3.MoveTowards(cube.transform.localPosition, new Vector3(0f, 0f, 170), step);
                ao.allowSceneActivation = true;
                break;
            }
            distance += step;
            maincamera.transform.localPosition = Vector3.MoveTowards(maincamera.transform.localPosition, new Vector3(0f, 0f, 244), step);
            cube.transform.position = Vector3.MoveTowards(cube.transform.position, new Vector3(0f, 0f, 170), step);
            yield return null;
        }
    }

    /// UPGRADES ======================

    /// UPGRADE ITEMS =================
    public void Upgrade1()
    {
        // Max level is detected by comparing the cost label with langdata[8]; the price is parsed
        // back from the label written by Start or the previous purchase. A purchase needs enough
        // XP and a level below 10. Example: at level 4 the label reads 900; with 1000 XP, xp
        // becomes 100, the level 5 and the label 1100. XP and Upgrades are both saved in the same
        // call.
        if (ucost1.text != locale.langdata[8])
        {
            if (xp >= int.Parse(ucost1.text) && int.Parse(uarray[0]) < 10)
            {
                xp = xp - int.Parse(ucost1.text);
            xppoints.text = locale.langdata[4] + " " + xp;
            datasheet.SaveMyXP(xp.ToString());

            uarray[0] = (int.Parse(uarray[0]) + 1).ToString();
            upic1.sprite = Resources.Load<Sprite>("upgrade" + uarray[0]);
            datasheet.SaveMyPrefs("Upgrades", string.Join(",", uarray));
            
            if (uarray[0] == "10")
            {
                ucost1.text = locale.langdata[8];
            }
            else
            {
                ucost1.text = (((int.Parse(uarray[0]) + 1) * 100) + (int.Parse(uarray[0]) * 100)).ToString();
            }

            if (soundson == true) { yesbuy.Play(); }
            }
            else
            {
                if (soundson == true) { nobuy.Play(); }
            }
        }
        else
        {
            if (soundson == true) { nobuy.Play(); }
        }
    }

    /// <summary>
    /// Same steps as Upgrade1 for uarray[1], upic2 and ucost2.
    /// </summary>
    public void Upgrade2()
    {
        if (ucost2.text != locale.langdata[8])
        {
            if (xp >= int.Parse(ucost2.text) && int.Parse(uarray[1]) < 10)
            {
                xp = xp - int.Parse(ucost2.text);
            xppoints.text = locale.langdata[4] + " " + xp;
            datasheet.SaveMyXP(xp.ToString());

            uarray[1] = (int.Parse(uarray[1]) + 1).ToString();
            upic2.sprite = Resources.Load<Sprite>("upgrade" + uarray[1]);
            datasheet.SaveMyPrefs("Upgrades", string.Join(",", uarray));

            if (uarray[1] == "10")
            {
                ucost2.text = locale.langdata[8];
            }
            else
            {
                ucost2.text = (((int.Parse(uarray[1]) + 1) * 100) + (int.Parse(uarray[1]) * 100)).ToString();
            }

            if (soundson == true) { yesbuy.Play(); }
            }
            else
            {
                if (soundson == true) { nobuy.Play(); }
            }
        }
        else
        {
            if (soundson == true) { nobuy.Play(); }
        }
    }

    /// <summary>
    /// Same steps as Upgrade1 for uarray[2], upic3 and ucost3.
    /// </summary>
    public void Upgrade3()
    {
        if (ucost3.text != locale.langdata[8])
        {
            if (xp >= int.Parse(ucost3.text) && int.Parse(uarray[2]) < 10)
            {
                xp = xp - int.Parse(ucost3.text);
            xppoints.text = locale.langdata[4] + " " + xp;
            datasheet.SaveMyXP(xp.ToString());

            uarray[2] = (int.Parse(uarray[2]) + 1).ToString();
            upic3.sprite = Resources.Load<Sprite>("upgrade" + uarray[2]);
            datasheet.SaveMyPrefs("Upgrades", string.Join(",", uarray));

            if (uarray[2] == "10")
            {
                ucost3.text = locale.langdata[8];
            }
            else
            {
                ucost3.text = (((int.Parse(uarray[2]) + 1) * 100) + (int.Parse(uarray[2]) * 100)).ToString();
            }

            if (soundson == true) { yesbuy.Play(); }
            }
            else
            {
                if (soundson == true) { nobuy.Play(); }
            }
        }
        else
        {
            if (soundson == true) { nobuy.Play(); }
        }
    }

    /// <summary>
    /// Same steps as Upgrade1 for uarray[3], upic4 and ucost4.
    /// </summary>
    public void Upgrade4()
    {
        if (ucost4.text != locale.langdata[8])
        {
            if (xp >= int.Parse(ucost4.text) && int.Parse(uarray[3]) < 10)
            {
                xp = xp - int.Parse(ucost4.text);
            xppoints.text = locale.langdata[4] + " " + xp;
            datasheet.SaveMyXP(xp.ToString());

            uarray[3] = (int.Parse(uarray[3]) + 1).ToString();
            upic4.sprite = Resources.Load<Sprite>("upgrade" + uarray[3]);
            datasheet.SaveMyPrefs("Upgrades", string.Join(",", uarray));

            if (uarray[3] == "10")
            {
                ucost4.text = locale.langdata[8];
            }
            else
            {
                ucost4.text = (((int.Parse(uarray[3]) + 1) * 100) + (int.Parse(uarray[3]) * 100)).ToString();
            }

            if (soundson == true) { yesbuy.Play(); }
            }
            else
            {
                if (soundson == true) { nobuy.Play(); }
            }
        }
        else
        {
            if (soundson == true) { nobuy.Play(); }
        }
    }

    /// <summary>
    /// Same steps as Upgrade1 for uarray[4], upic5 and ucost5.
    /// </summary>
    public void Upgrade5()
    {
        if (ucost5.text != locale.langdata[8])
        {
            if (xp >= int.Parse(ucost5.text) && int.Parse(uarray[4]) < 10)
            {
                xp = xp - int.Parse(ucost5.text);
            xppoints.text = locale.langdata[4] + " " + xp;
            datasheet.SaveMyXP(xp.ToString());

            uarray[4] = (int.Parse(uarray[4]) + 1).ToString();
            upic5.sprite = Resources.Load<Sprite>("upgrade" + uarray[4]);
            datasheet.SaveMyPrefs("Upgrades", string.Join(",", uarray));

            if (uarray[4] == "10")
            {
                ucost5.text = locale.langdata[8];
            }
            else
            {
                ucost5.text = (((int.Parse(uarray[4]) + 1) * 100) + (int.Parse(uarray[4]) * 100)).ToString();
            }

            if (soundson == true) { yesbuy.Play(); }
            }
            else
            {
                if (soundson == true) { nobuy.Play(); }
            }
        }
        else
        {
            if (soundson == true) { nobuy.Play(); }
        }
    }

    /// <summary>
    /// Same steps as Upgrade1 for uarray[5], upic6 and ucost6.
    /// </summary>
    public void Upgrade6()
    {
        if (ucost6.text != locale.langdata[8])
        {
            if (xp >= int.Parse(ucost6.text) && int.Parse(uarray[5]) < 10)
            {
                xp = xp - int.Parse(ucost6.text);
            xppoints.text = locale.langdata[4] + " " + xp;
            datasheet.SaveMyXP(xp.ToString());

            uarray[5] = (int.Parse(uarray[5]) + 1).ToString();
            upic6.sprite = Resources.Load<Sprite>("upgrade" + uarray[5]);
            datasheet.SaveMyPrefs("Upgrades", string.Join(",", uarray));

            if (uarray[5] == "10")
            {
                ucost6.text = locale.langdata[8];
            }
            else
            {
                ucost6.text = (((int.Parse(uarray[5]) + 1) * 100) + (int.Parse(uarray[5]) * 100)).ToString();
            }

            if (soundson == true) { yesbuy.Play(); }
            }
            else
            {
                if (soundson == true) { nobuy.Play(); }
            }
        }
        else
        {
            if (soundson == true) { nobuy.Play(); }
        }
    }

    /// <summary>
    /// Same steps as Upgrade1 for uarray[6], upic7 and ucost7.
    /// </summary>
    public void Upgrade7()
    {
        if (ucost7.text != locale.langdata[8])
        { 
            if (xp >= int.Parse(ucost7.text) && int.Parse(uarray[6]) < 10)
            {
                xp = xp - int.Parse(ucost7.text);
            xppoints.text = locale.langdata[4] + " " + xp;
            datasheet.SaveMyXP(xp.ToString());

            uarray[6] = (int.Parse(uarray[6]) + 1).ToString();
            upic7.sprite = Resources.Load<Sprite>("upgrade" + uarray[6]);
            datasheet.SaveMyPrefs("Upgrades", string.Join(",", uarray));

            if (uarray[6] == "10")
            {
                ucost7.text = locale.langdata[8];
            }
            else
            {
                ucost7.text = (((int.Parse(uarray[6]) + 1) * 100) + (int.Parse(uarray[6]) * 100)).ToString();
            }

            if (soundson == true) { yesbuy.Play(); }
            }
            else
            {
                if (soundson == true) { nobuy.Play(); }
            }
        }
        else
        {
            if (soundson == true) { nobuy.Play(); }
        }
    }
    /// UPGRADE ITEMS =================



    public void ShowZF()
    {
        // Opens the panel whose GetZF button leads to another store listing.
        if (soundson == true) { click.Play(); shuh1.Play(); }

        StartCoroutine(MenuShow(zfcanv, zfpanel));
    }

    public void HideZF()
    {
        if (soundson == true) { click.Play(); shuh2.Play(); }
        StartCoroutine(MenuHide(zfcanv, zfpanel));
    }

    /// <summary>
    /// Opens a store listing through Application.OpenURL with the market scheme.
    /// </summary>
    public void GetZF()
    {
        if (soundson == true) { click.Play(); }
        Application.OpenURL("market://details?id=com.norravo.zombieforest");
    }

    /// <summary>
    /// Shows the leaderboard UI through Social, which Activate in Start routed to Play Games.
    /// </summary>
    public void LeaderBoard()
    {
        Social.ShowLeaderboardUI();
    }

    /// <summary>
    /// Shows the achievements UI through the same Social provider.
    /// </summary>
    public void Achivs()
    {
        Social.ShowAchievementsUI();
    }

    /// <summary>
    /// Deletes every PlayerPrefs key, XP included, so the next Start treats the device as a first
    /// run; xp, uarray and modesarray in memory keep their values until then.
    /// </summary>
    public void ClearData()
    {
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Adds 1000 XP and saves it; the XP labels are not refreshed here and show the new value when
    /// a panel redraws them.
    /// </summary>
    public void Plus1000()
    {
        xp = xp + 1000;
        datasheet.SaveMyXP(xp.ToString());
    }

    /// <summary>
    /// Loads the Screen scene at once, without the GotoLevel transition.
    /// </summary>
    public void ScreenScene()
    {
        SceneManager.LoadScene("Screen");
    }
}

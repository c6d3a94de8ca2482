/*
 * Runs one timed round of a pick-the-biggest-number game: four hex tiles each show a random
 * number, and when a pick is flagged through the public stop field, Update checks clickedpoints
 * against all four numbers and adjusts score, timer, combo and XP. Score and time live in UI Text
 * fields and are parsed back with int.Parse on every change. Every tenth pick raises level and
 * NextStage starts Booster, a random effect that lasts until the next stage clears the boost flag.
 * When counter runs out, time is frozen and EndLevel slides in the end panel, which offers ad- or
 * XP-paid continues, double XP, a restart or a return to the menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System;

public class Mode4_100 : MonoBehaviour {

    /// <summary>
    /// Stage number, starting at 1 and raised every tenth pick; only shown in booster banners.
    /// </summary>
    int level = 1;
    public GameObject hex1;
    public GameObject hex2;
    public GameObject hex3;
    public GameObject hex4;
    public GameObject cube1;
    public GameObject cube2;
    public GameObject cube3;
    public GameObject cube4;
    /// <summary>
    /// Set from outside this class when a hex has been picked; Update judges the pick once and
    /// clears it.
    /// </summary>
    public bool stop;
    /// <summary>
    /// Keeps the end-of-round branch in Update from running again each frame after counter reaches
    /// zero; the continue methods clear it.
    /// </summary>
    bool levelend;

    public GameObject endlist;
    public GameObject cifres;
    public GameObject sun;

    public Text timer;
    public Text score;
    public Text points1;
    public Text points2;
    public Text points3;
    public Text points4;
    public Text endhighscore;
    public Text endbestscore;
    public Text endxp;
    public Text endscore;
    public Text combotext;
    public Text booster;
    /// <summary>
    /// Number of the picked hex, compared in Update against all four displayed numbers.
    /// </summary>
    public int clickedpoints;
    int combo;
    /// <summary>
    /// Prefix of the picked cube's object name; Update finds that object as hexname + "cube" to
    /// tint it.
    /// </summary>
    public string hexname;

    /// <summary>
    /// Raised after each re-rotation so the highlight booster marks the new largest number once.
    /// </summary>
    bool helper;
    /// <summary>
    /// True while the current booster effect should stay active; each Booster case loops on it and
    /// undoes its effect once NextStage clears it.
    /// </summary>
    bool boost;

    /// <summary>
    /// Bounds passed to Random.Range for the four numbers; the upper bound is exclusive.
    /// </summary>
    int minpoints;
    int maxpoints;

    public Material bluemat;
    public Material greenmat;
    public Material redmat;

    public AudioSource agood;
    public AudioSource abad;
    public AudioSource aleft;
    public AudioSource aright;
    public AudioSource aclick;
    public AudioSource acomplete;
    public AudioSource aair;
    AudioSource[] audioSources;

    public InGameUI ingameui;

    /// <summary>
    /// Upgrade levels parsed in Start, each scaling one bonus or penalty in Update or Start.
    /// </summary>
    string[] uarray;
    int utime;
    int uxp;
    int uscore;
    int uertime;
    int uerscore;
    int uregress;
    int uplustime;
    /// <summary>
    /// Count of judged picks; every multiple of 10 triggers NextStage.
    /// </summary>
    int hod;

    /// <summary>
    /// Seconds left in the round, counted down in Update with scaled time.
    /// </summary>
    float counter;
    /// <summary>
    /// Total XP loaded from storage and saved back on end, restart and menu, while gamexp holds
    /// only what this round earned.
    /// </summary>
    float xppoints;
    float xpkoeff;
    /// <summary>
    /// Time scale in effect when the round ended, restored on a continue so a running speed booster
    /// keeps its speed.
    /// </summary>
    float lasttime;
    float boosttime;
    float gamexp;

    Light[] lights;

    public Canvas endcanv;
    public Datasheet datasheet;
    public Translate2 locale;


    void Start() {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        GameObject.Find("AudioTheme(Clone)").GetComponent<GoogleAnalyticsV4>().LogScreen("Scene3");
        booster.enabled = false;

        booster.text = locale.langdata[8] + "1. " + locale.langdata[18];
        StartCoroutine(ShowBooster());

        // The stored upgrades string must hold at least seven comma-separated integers in this
        // fixed order, or int.Parse or the index throws.
        uarray = (datasheet.LoadMyPrefs("Upgrades")).Split(',');
        utime = int.Parse(uarray[0]);
        uxp = int.Parse(uarray[1]);
        uscore = int.Parse(uarray[2]);
        uertime = int.Parse(uarray[3]);
        uerscore = int.Parse(uarray[4]);
        uregress = int.Parse(uarray[5]);
        uplustime = int.Parse(uarray[6]);
        xppoints = int.Parse(datasheet.LoadMyXP());
        // Round length is 20 seconds plus one second per time-upgrade level.
        counter = 20 + utime;
        combo = 0;
        combotext.enabled = false;
        // The chosen number range also sets the XP multiplier and the koeff passed to each hex;
        // any other stored value leaves min, max and xpkoeff at zero, so every number shows 0 and
        // picks earn no XP.
        switch (datasheet.LoadMyPrefs("Points")) {
            case "10-100":
                minpoints = 10;
                maxpoints = 100;
                xpkoeff = 1;
                hex1.GetComponent<Hexclick3>().koeff = 1;
                hex2.GetComponent<Hexclick3>().koeff = 1;
                hex3.GetComponent<Hexclick3>().koeff = 1;
                hex4.GetComponent<Hexclick3>().koeff = 1;
                break;
            case "100-500":
                minpoints = 100;
                maxpoints = 500;
                xpkoeff = 1.5f;
                hex1.GetComponent<Hexclick3>().koeff = 2;
                hex2.GetComponent<Hexclick3>().koeff = 2;
                hex3.GetComponent<Hexclick3>().koeff = 2;
                hex4.GetComponent<Hexclick3>().koeff = 2;
                break;
            // maxpoints is 1000 because Random.Range excludes its upper bound, giving numbers from
            // 500 to 999.
            case "500-999":
                minpoints = 500;
                maxpoints = 1000;
                xpkoeff = 2;
                hex1.GetComponent<Hexclick3>().koeff = 3;
                hex2.GetComponent<Hexclick3>().koeff = 3;
                hex3.GetComponent<Hexclick3>().koeff = 3;
                hex4.GetComponent<Hexclick3>().koeff = 3;
                break;
        }
        hex1.GetComponent<Hexclick3>().regress = 0.02f * uregress;
        hex2.GetComponent<Hexclick3>().regress = 0.02f * uregress;
        hex3.GetComponent<Hexclick3>().regress = 0.02f * uregress;
        hex4.GetComponent<Hexclick3>().regress = 0.02f * uregress;
        points1.text = UnityEngine.Random.Range(minpoints, maxpoints) + "";
        points2.text = UnityEngine.Random.Range(minpoints, maxpoints) + "";
        points3.text = UnityEngine.Random.Range(minpoints, maxpoints) + "";
        points4.text = UnityEngine.Random.Range(minpoints, maxpoints) + "";
        // Parks the end panel at y 426; MenuShow slides it to 0 and MenuHide returns it here.
        endlist.transform.localPosition = new Vector3(0, 426, 0);
        StartCoroutine(RotateMeNow());
    }

    void Update() {
        // Counter uses scaled time, so speed boosters and the frozen end state change how fast it
        // falls.
        if (counter > 0) {
            counter -= Time.deltaTime;
            timer.text = (Math.Round(counter, 1)) + "";
        }  else if ((counter <= 0) & (!levelend)) {
            levelend = true;
            lasttime = Time.timeScale;
            // Freezing time stops the countdown and scaled waits while the end panel is up.
            Time.timeScale = 0f;
            timer.text = "0";
            if (ingameui.soundson) {
                acomplete.Play();
            }
            EndLevel();
        }
        // A pick is correct only if clickedpoints is at least every displayed number, so a tie for
        // the largest also counts.
        if (stop) {
            hex1.GetComponent<Hexclick3>().stop = true;
            hex2.GetComponent<Hexclick3>().stop = true;
            hex3.GetComponent<Hexclick3>().stop = true;
            hex4.GetComponent<Hexclick3>().stop = true;
            if ((clickedpoints >= int.Parse(points1.text)) && (clickedpoints >= int.Parse(points2.text)) && (clickedpoints >= int.Parse(points3.text)) && (clickedpoints >= int.Parse(points4.text))) {
                if (ingameui.soundson) {
                    agood.Play();
                }
                // Correct pick adds 1 second plus 0.05 per time-bonus upgrade level, e.g. level 4
                // gives 1.2 seconds.
                counter += 1 + (1 * uplustime * 0.05f);
                // XP per correct pick is (3 + 0.3 per XP upgrade) times the range multiplier, e.g.
                // upgrade 5 in the 100-500 range gives 4.5 * 1.5 = 6.75.
                xppoints += (3 + (0.3f * uxp)) * xpkoeff;
                gamexp += (3 + (0.3f * uxp)) * xpkoeff;
                // Combo is raised before the check below, so the combo bonus first applies on the
                // fifth correct pick in a row.
                combo += 1;
                timer.text = (Math.Round(counter, 1)) + "";
                GameObject.Find(hexname + "cube").GetComponent<Renderer>().material = greenmat;
                if (combo >= 5) {
                    combotext.text = locale.langdata[4] + combo;
                    combotext.enabled = true;
                    // Combo bonus adds 10% of the pick per combo step plus 10% per score upgrade,
                    // e.g. pick 80, combo 6, upgrade 2 gives 80 + 48 + 16 = 144.
                    score.text = ((int.Parse(score.text) + clickedpoints + Mathf.RoundToInt(clickedpoints * 0.1f * combo) + Mathf.RoundToInt(clickedpoints * 0.1f * uscore))) + "";
                    // From combo 50 onward each further correct pick reports the achievement again
                    // at full progress.
                    if (combo >= 50) {
                        Social.ReportProgress("YOUR_ACHIEVEMENT_ID", 100.0f, (bool success) => {

                        });
                    }
                }
                else {
                    score.text = ((int.Parse(score.text) + clickedpoints + Mathf.RoundToInt(clickedpoints * 0.1f * uscore))) + "";
                }
                stop = false;
            } else {
                if (ingameui.soundson) {
                    abad.Play();
                }
                GameObject.Find(hexname + "cube").GetComponent<Renderer>().material = redmat;
                // Wrong pick subtracts the picked number but returns 5% of it per error-score
                // upgrade level, e.g. pick 80 with level 4 loses 80 - 16 = 64, and the total is
                // then held at zero or above.
                score.text = ((int.Parse(score.text) - clickedpoints + Mathf.RoundToInt(clickedpoints * 0.05f * uerscore))) + "";
                if (int.Parse(score.text) < 0) {
                    score.text = 0 + "";
                }
                // Penalty is 2 seconds less 0.05 per error-time upgrade level, e.g. level 10 costs
                // 1.5 seconds.
                counter -= 2 - (1 * uertime * 0.05f);
                combo = 0;
                combotext.enabled = false;
                timer.text = (Math.Round(counter, 1) + "");
                stop = false;
            }
            // Counted after both outcomes, so stages advance every ten picks whether right or
            // wrong.
            hod++;
            if ((hod % 10) == 0 && (hod != 0)) {
                level += 1;
                StartCoroutine(NextStage());
            }
            // The hexes stay locked until ReRotateMeNow finishes its first half-turn and deals new
            // numbers.
            StartCoroutine(ReRotateMeNow());
        }
    }

    /// <summary>
    /// Turns all four hexes by exactly 180 degrees at 400 degrees per second; the last step is
    /// clipped so the total never overshoots, e.g. at 60 fps about 27 steps of 6.67 and a short
    /// remainder.
    /// </summary>
    IEnumerator RotateMeNow() {
        float currentAngle = 0;
        while (true) {
            float step = 400 * Time.deltaTime;
            if (currentAngle + step > 180) {
                step = 180 - currentAngle;
                hex1.transform.Rotate(Vector3.up, step);
                hex2.transform.Rotate(Vector3.up, step);
                hex3.transform.Rotate(Vector3.up, step);
                hex4.transform.Rotate(Vector3.up, step);
                break;
            }
            currentAngle += step;
            hex1.transform.Rotate(Vector3.up, step);
            hex2.transform.Rotate(Vector3.up, step);
            hex3.transform.Rotate(Vector3.up, step);
            hex4.transform.Rotate(Vector3.up, step);
            yield return null;
        }
        yield break;
    }

    /// <summary>
    /// First half-turn of a reveal: after 180 degrees it deals new numbers, unlocks and restarts
    /// the hexes, resets the cubes to blue, then runs RotateMeNow for the second half-turn.
    /// </summary>
    IEnumerator ReRotateMeNow() {
        float currentAngle = 0;
        while (true) {
            float step = 400 * Time.deltaTime;
            if (currentAngle + step > 180) {
                step = 180 - currentAngle;
                hex1.transform.Rotate(Vector3.up, step);
                hex2.transform.Rotate(Vector3.up, step);
                hex3.transform.Rotate(Vector3.up, step);
                hex4.transform.Rotate(Vector3.up, step);
                points1.text = UnityEngine.Random.Range(minpoints, maxpoints) + "";
                points2.text = UnityEngine.Random.Range(minpoints, maxpoints) + "";
                points3.text = UnityEngine.Random.Range(minpoints, maxpoints) + "";
                points4.text = UnityEngine.Random.Range(minpoints, maxpoints) + "";
                hex1.GetComponent<Hexclick3>().stop = false;
                hex2.GetComponent<Hexclick3>().stop = false;
                hex3.GetComponent<Hexclick3>().stop = false;
                hex4.GetComponent<Hexclick3>().stop = false;
                hex1.GetComponent<Hexclick3>().ReStart();
                hex2.GetComponent<Hexclick3>().ReStart();
                hex3.GetComponent<Hexclick3>().ReStart();
                hex4.GetComponent<Hexclick3>().ReStart();
                cube1.GetComponent<Renderer>().material = bluemat;
                cube2.GetComponent<Renderer>().material = bluemat;
                cube3.GetComponent<Renderer>().material = bluemat;
                cube4.GetComponent<Renderer>().material = bluemat;
                StartCoroutine(RotateMeNow());
                // Signals the highlight booster that a new set of numbers is in place.
                helper = true;
                break;
            }
            currentAngle += step;
            hex1.transform.Rotate(Vector3.up, step);
            hex2.transform.Rotate(Vector3.up, step);
            hex3.transform.Rotate(Vector3.up, step);
            hex4.transform.Rotate(Vector3.up, step);
            yield return null;
        }
        yield break;
    }

    /// <summary>
    /// Called once when the timer runs out; compares the round score with the stored best for this
    /// mode and saves a new best and the XP total.
    /// </summary>
    public void EndLevel() {
        endxp.text = locale.langdata[5] + Mathf.RoundToInt(xppoints);
        endscore.text = locale.langdata[6] + score.text;
        if (int.Parse(score.text) > int.Parse(datasheet.LoadScore("Mode4"))) {
            endhighscore.enabled = true;
            endbestscore.text = locale.langdata[7] + score.text;
            datasheet.SaveMyPrefs("Highscore", "Mode4");
            datasheet.SaveScore("Mode4", score.text);
        }
        else {
            endhighscore.enabled = false;
            endbestscore.text = locale.langdata[7] + datasheet.LoadScore("Mode4");
        }
        datasheet.SaveMyXP(Mathf.RoundToInt(xppoints) + "");
        endcanv.enabled = true;
        StartCoroutine(MenuShow());
    }

    /// <summary>
    /// Shows a rewarded video only if one is ready; otherwise the button does nothing and
    /// Plus10Result is never called.
    /// </summary>
    public void Plus10Ads() {
        ShowOptions options = new ShowOptions();
        options.resultCallback = Plus10Result;
        if (Advertisement.IsReady("rewardedVideo")) {
            Advertisement.Show("rewardedVideo", options);
        }
    }

    /// <summary>
    /// Only a finished video grants the continue; skipped or failed results leave the round ended.
    /// </summary>
    void Plus10Result(ShowResult result) {
        switch (result) {
            case ShowResult.Finished:
                // Continue sets the timer to 10 seconds rather than adding to it, then restores
                // the saved time scale and clears levelend so the round can end again.
                counter = 10;
                timer.text = (Math.Round(counter, 1)) + "";
                StartCoroutine(MenuHide());
                Time.timeScale = lasttime;
                levelend = false;
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }

    /// <summary>
    /// Paid continue costs 50 XP, saved at once; with less than 50 nothing happens, and Update
    /// redraws the timer once time runs again.
    /// </summary>
    public void Plus10XP() {
        if (xppoints >= 50f) {
            xppoints -= 50;
            datasheet.SaveMyXP(Mathf.RoundToInt(xppoints) + "");
            counter = 10;
            StartCoroutine(MenuHide());
            Time.timeScale = lasttime;
            levelend = false;
        }
    }

    public void DoubleXP() {
        ShowOptions options = new ShowOptions();
        options.resultCallback = DoubleResult;
        if (Advertisement.IsReady("rewardedVideo")) {
            Advertisement.Show("rewardedVideo", options);
        }
    }

    /// <summary>
    /// A finished video adds this round's XP again; zeroing gamexp afterwards makes a second
    /// finished video add nothing.
    /// </summary>
    void DoubleResult(ShowResult result) {
        switch (result) {
            case ShowResult.Finished:
                xppoints = xppoints + gamexp;
                datasheet.SaveMyXP(Mathf.RoundToInt(xppoints) + "");
                gamexp = 0;
                endxp.text = locale.langdata[5] + Mathf.RoundToInt(xppoints);
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }

    /// <summary>
    /// Time scale is reset to 1 because the ended round left it at 0 and boosters may have changed
    /// it.
    /// </summary>
    public void RestartLevel() {
        datasheet.SaveMyXP(Mathf.RoundToInt(xppoints) + "");
        Time.timeScale = 1f;
        SceneManager.LoadScene("Scene3");
    }

    public void MainMenu() {
        datasheet.SaveMyXP(Mathf.RoundToInt(xppoints) + "");

        Time.timeScale = 1f;
        // The theme music's pitch may have been changed by a speed booster, so it is put back to 1
        // before leaving.
        GameObject.Find("AudioTheme(Clone)").GetComponent<AudioSource>().pitch = Time.timeScale;
        // Random.Range(0, 2) gives 0 or 1, so roughly every second return to the menu tries to
        // show a video ad.
        if (UnityEngine.Random.Range(0, 2) == 0) {
            if (!Advertisement.isInitialized)
                Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");

            if (Advertisement.IsReady("video")) {
                Advertisement.Show("video");
            }
        }
        SceneManager.LoadScene("MainScene");
    }

    /// <summary>
    /// Slides the end panel 426 units down to the origin in fixed 40-unit steps per frame: ten full
    /// steps and a last one of 26; the steps ignore deltaTime, so it moves even while time is
    /// frozen.
    /// </summary>
    IEnumerator MenuShow() {
        float distance = 0;
        if (ingameui.soundson) {
            aleft.Play();
        }
        while (true) {
            float step = 40;
            if (distance + step > 426) {
                step = 426 - distance;
                endlist.transform.localPosition = Vector3.MoveTowards(endlist.transform.localPosition, new Vector3(0, 0, 0), step);
                break;
            }
            distance += step;
            endlist.transform.localPosition = Vector3.MoveTowards(endlist.transform.localPosition, new Vector3(0, 0, 0), step);
            yield return null;
        }
        yield break;
    }

    /// <summary>
    /// Same slide in reverse, back to y 426, and disables the end canvas only when it arrives.
    /// </summary>
    IEnumerator MenuHide() {
        float distance = 0;
        if (ingameui.soundson) {
            aright.Play();
        }
        while (true) {
            float step = 40;
            if (distance + step > 426) {
                step = 426 - distance;
                endlist.transform.localPosition = Vector3.MoveTowards(endlist.transform.localPosition, new Vector3(0, 426, 0), step);
                endcanv.enabled = false;
                break;
            }
            distance += step;
            endlist.transform.localPosition = Vector3.MoveTowards(endlist.transform.localPosition, new Vector3(0, 426, 0), step);
            yield return null;
        }
        yield break;
    }

    /// <summary>
    /// Random.Range(0, 12) picks one of twelve equally likely effects; each shows its banner,
    /// applies its change, waits until NextStage clears boost, then undoes the change.
    /// </summary>
    IEnumerator Booster() {
        switch (UnityEngine.Random.Range(0, 12)) {
            case 0:
                booster.text = locale.langdata[8] + level + ". " + locale.langdata[9];
                StartCoroutine(ShowBooster());
                // Doubles game speed and the pitch of every audio source found now; only these
                // same sources are reset afterwards.
                Time.timeScale = 2f;
                audioSources = FindObjectsOfType<AudioSource>();
                foreach (var audioSource in audioSources) {
                    audioSource.pitch = Time.timeScale;
                }
                while (boost) {
                    yield return null;
                }
                Time.timeScale = 1f;
                foreach (var audioSource in audioSources) {
                    audioSource.pitch = Time.timeScale;
                }
                audioSources = null;
                break;
            case 1:
                booster.text = locale.langdata[8] + level + ". " + locale.langdata[10];
                StartCoroutine(ShowBooster());
                // Half speed with matching lower pitch, undone the same way as the double-speed
                // case.
                Time.timeScale = 0.5f;
                audioSources = FindObjectsOfType<AudioSource>();
                foreach (var audioSource in audioSources) {
                    audioSource.pitch = Time.timeScale;
                }
                while (boost) {
                    yield return null;
                }
                Time.timeScale = 1f;
                foreach (var audioSource in audioSources) {
                    audioSource.pitch = Time.timeScale;
                }
                audioSources = null;
                break;
            case 2:
                booster.text = locale.langdata[8] + level + ". " + locale.langdata[11];
                StartCoroutine(ShowBooster());
                // Turns on the Mirror component on this object and sets its stop flag when the
                // stage ends.
                gameObject.GetComponent<Mirror>().stop = false;
                gameObject.GetComponent<Mirror>().stoprender = false;
                gameObject.GetComponent<Mirror>().enabled = true;
                while (boost) {
                    yield return null;
                }
                gameObject.GetComponent<Mirror>().stop = true;
                break;
            case 3:
                booster.text = locale.langdata[8] + level + ". " + locale.langdata[12];
                StartCoroutine(ShowBooster());
                // The highlight is applied only when helper is set, i.e. once per new set of
                // numbers, and reset to blue by ReRotateMeNow.
                while (boost) {
                    if (helper) {
                        // Marks the cube of the largest number; ties go to the lower-numbered
                        // cube, e.g. 50, 80, 80, 20 marks cube2.
                        if ((int.Parse(points1.text) >= int.Parse(points2.text)) && (int.Parse(points1.text) >= int.Parse(points3.text)) && (int.Parse(points1.text) >= int.Parse(points4.text)))
                            cube1.GetComponent<Renderer>().material = greenmat;
                        else
                      if ((int.Parse(points2.text) >= int.Parse(points1.text)) && (int.Parse(points2.text) >= int.Parse(points3.text)) && (int.Parse(points2.text) >= int.Parse(points4.text)))
                            cube2.GetComponent<Renderer>().material = greenmat;
                        else
                            if ((int.Parse(points3.text) >= int.Parse(points1.text)) && (int.Parse(points3.text) >= int.Parse(points2.text)) && (int.Parse(points3.text) >= int.Parse(points4.text)))
                            cube3.GetComponent<Renderer>().material = greenmat;
                        else
                            cube4.GetComponent<Renderer>().material = greenmat;
                        helper = false;
                    }
                    yield return null;
                }
                break;
            case 4:
                booster.text = locale.langdata[8] + level + ". " + locale.langdata[13];
                StartCoroutine(ShowBooster());
                // The starting camera position is kept so the shake can put it back exactly.
                Vector3 originalCamPos = Camera.main.transform.position;
                while (boost) {
                    float percentComplete = 0.2f;
                    // With percentComplete fixed at 0.2 the clamp yields 0, so damper stays 1 and
                    // each frame offsets x and y by up to 4 units.
                    float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
                    float x = UnityEngine.Random.value * 2.0f - 1.0f;
                    float y = UnityEngine.Random.value * 2.0f - 1.0f;
                    x *= 4 * damper;
                    y *= 4 * damper;
                    Camera.main.transform.position = new Vector3(originalCamPos.x + x, originalCamPos.y + y, originalCamPos.z);
                    yield return null;
                }
                Camera.main.transform.position = originalCamPos;
                break;
            case 5:
                booster.text = locale.langdata[8] + level + ". " + locale.langdata[14];
                StartCoroutine(ShowBooster());
                // Moves the camera to a fixed pose lowered to y -15 for the stage, then sets fixed
                // values back.
                Camera.main.transform.rotation = new Quaternion(0, 0, 180, 0);
                Camera.main.transform.position = new Vector3(0, -15, -602);
                while (boost) {
                    yield return null;
                }
                Camera.main.transform.rotation = new Quaternion(0, 0, 0, 0);
                Camera.main.transform.position = new Vector3(0, 5, -602);
                break;
            case 6:
                booster.text = locale.langdata[8] + level + ". " + locale.langdata[15];
                StartCoroutine(ShowBooster());
                // Dims the four numbers to dark grey at half alpha, then restores plain white.
                points1.color = new Color(0.1f, 0.1f, 0.1f, 0.5f);
                points2.color = new Color(0.1f, 0.1f, 0.1f, 0.5f);
                points3.color = new Color(0.1f, 0.1f, 0.1f, 0.5f);
                points4.color = new Color(0.1f, 0.1f, 0.1f, 0.5f);
                while (boost) {
                    yield return null;
                }
                points1.color = new Color(1, 1, 1, 1);
                points2.color = new Color(1, 1, 1, 1);
                points3.color = new Color(1, 1, 1, 1);
                points4.color = new Color(1, 1, 1, 1);
                break;
            case 7:
                booster.text = locale.langdata[8] + level + ". " + locale.langdata[16];
                StartCoroutine(ShowBooster());
                // Lights go to 0.5 and hexes to half size; restoring uses fixed values 1.1 and 10,
                // not the values found before.
                lights = FindObjectsOfType<Light>();
                foreach (Light onelight in lights) {
                    onelight.intensity = 0.5f;
                }
                hex1.transform.localScale = new Vector3(5f, 5f, 5f);
                hex2.transform.localScale = new Vector3(5f, 5f, 5f);
                hex3.transform.localScale = new Vector3(5f, 5f, 5f);
                hex4.transform.localScale = new Vector3(5f, 5f, 5f);
                while (boost) {
                    yield return null;
                }
                foreach (Light onelight in lights) {
                    onelight.intensity = 1.1f;
                }
                hex1.transform.localScale = new Vector3(10f, 10f, 10f);
                hex2.transform.localScale = new Vector3(10f, 10f, 10f);
                hex3.transform.localScale = new Vector3(10f, 10f, 10f);
                hex4.transform.localScale = new Vector3(10f, 10f, 10f);
                lights = null;
                break;
            case 8:
                booster.text = locale.langdata[8] + level + ". " + locale.langdata[17];
                StartCoroutine(ShowBooster());
                while (boost) {
                    // Rolls the camera about its view axis at 10 degrees per scaled second until
                    // the stage ends.
                    Camera.main.transform.Rotate(new Vector3(0, 0, 1), 10 * Time.deltaTime);
                    yield return null;
                }
                Camera.main.transform.rotation = new Quaternion(0, 0, 0, 0);
                break;
            case 9:
                booster.text = locale.langdata[8] + level + ". " + locale.langdata[18];
                StartCoroutine(ShowBooster());
                // Only the banner is shown; the stage plays normally.
                while (boost) {
                    yield return null;
                }
                break;
            case 10:
                booster.text = locale.langdata[8] + level + ". " + locale.langdata[19];
                StartCoroutine(ShowBooster());
                // Adds 0.1 seconds roughly every 0.091 scaled seconds, so the timer gains slightly
                // more than it loses and creeps upward.
                while (boost) {
                    counter += 0.1f;
                    yield return new WaitForSeconds(0.091f);
                }
                break;
            case 11:
                booster.text = locale.langdata[8] + level + ". " + locale.langdata[20];
                StartCoroutine(ShowBooster());
                int tempmin = minpoints;
                // With minpoints one below maxpoints every draw gives maxpoints - 1, e.g. 99 in
                // the 10-100 range, so all four match and any pick counts as correct; re-rotations
                // in this stage use the same bounds.
                minpoints = maxpoints - 1;
                points1.text = UnityEngine.Random.Range(minpoints, maxpoints) + "";
                points2.text = UnityEngine.Random.Range(minpoints, maxpoints) + "";
                points3.text = UnityEngine.Random.Range(minpoints, maxpoints) + "";
                points4.text = UnityEngine.Random.Range(minpoints, maxpoints) + "";
                while (boost) {
                    yield return null;
                }
                minpoints = tempmin;
                break;
        }
        // Hides the banner in case the effect ended before ShowBooster did.
        booster.enabled = false;
        yield break;
    }

    /// <summary>
    /// Grows the banner from scale 0.1 by 0.05 every 0.02 seconds until it reaches 0.5, holds it
    /// for one second, then hides it; the waits use scaled time, so speed boosters change its pace.
    /// </summary>
    IEnumerator ShowBooster() {
        booster.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        booster.enabled = true;
        while (true) {
            if (booster.transform.localScale.x >= 0.5f) {
                yield return new WaitForSeconds(1.0f);
                booster.enabled = false;
                break;
            }
            booster.transform.localScale = new Vector3(booster.transform.localScale.x + 0.05f, booster.transform.localScale.y + 0.05f, booster.transform.localScale.z + 0.05f);
            yield return new WaitForSeconds(0.02f);
        }
        yield return null;
    }

    /// <summary>
    /// Clearing boost first lets the running Booster undo its effect while the digits spin, before
    /// the next booster starts.
    /// </summary>
    IEnumerator NextStage() {
        boost = false;
        if (ingameui.soundson) {
            aair.Play();
        }
        float currentAngle = 0;
        bool direct = false;
        // Chooses at random whether the digits flip about the horizontal or the vertical axis.
        if (UnityEngine.Random.Range(0, 2) == 1)
            direct = true;
        // Random tint with alpha 0.3 that the sun's material drifts toward during the spin.
        var targetcolor = new Color(UnityEngine.Random.Range(0.01f, 1f), UnityEngine.Random.Range(0.01f, 1f), UnityEngine.Random.Range(0.01f, 1f), 0.3f);
        while (true) {
            // Fixed 5 degrees per frame, so the half-turn takes 36 frames regardless of time
            // scale.
            float step = 5;
            if (currentAngle + step > 180) {
                step = 180 - currentAngle;
                if (direct)
                    cifres.transform.Rotate(Vector3.right, step);
                else
                    cifres.transform.Rotate(Vector3.up, step);
                boost = true;
                StartCoroutine(Booster());
                break;
            }
            currentAngle += step;
            if (direct)
                cifres.transform.Rotate(Vector3.right, step);
            else
                cifres.transform.Rotate(Vector3.up, step);
            // Blend factor follows PingPong of the game time between 0 and 1, so the tint moves
            // toward the target unevenly rather than reaching it linearly.
            sun.GetComponent<Renderer>().material.SetColor("_TintColor", Color.Lerp(sun.GetComponent<Renderer>().material.GetColor("_TintColor"), targetcolor, Mathf.PingPong(Time.time, 1)));
            yield return null;
        }
        yield break;
    }
}

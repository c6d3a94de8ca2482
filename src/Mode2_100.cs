/*
 * Runs one timed round of a two-hex comparison game: Start loads upgrade levels and the points
 * range, and Update counts the timer down and judges a move whenever another component sets stop,
 * using clickedpoints and hexname. Each judgement changes score, time, XP and combo, then
 * ReRotateMeNow turns the hexes, deals new targets and chains RotateMeNow. Every tenth move
 * NextStage spins cifres and starts Booster, a random effect that lasts until the next NextStage
 * clears boost. When the timer runs out, time freezes and EndLevel slides in the end menu, where
 * ad or XP purchases can resume play or double XP before a scene is reloaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class Mode2_100 : MonoBehaviour {
/// <summary>
/// Shown in the booster banner; raised by one every tenth judged move.
/// </summary>
private int level = 1;
public GameObject hex1;
public GameObject hex2;
public GameObject cube1;
public GameObject cube2;
public GameObject endlist;
public GameObject cifres;
public GameObject sun;
public Text timer;
public Text score;
public Text points1;
public Text points2;
public Text endhighscore;
public Text endbestscore;
public Text endxp;
public Text endscore;
public Text combotext;
public Text booster;
/// <summary>
/// Set from outside; while true, Update judges exactly one move and then clears it.
/// </summary>
public bool stop;
public int clickedpoints;
public string hexname;
/// <summary>
/// Keeps the end-of-level branch from running on every frame after the timer hits zero; the Plus10
/// paths clear it to allow another ending.
/// </summary>
private bool levelend;
/// <summary>
/// Set by ReRotateMeNow at the end of each round and consumed by booster case 3, so the hint is
/// painted once per round.
/// </summary>
private bool helper;
/// <summary>
/// True while the current booster effect is active; each Booster case loops until it turns false.
/// </summary>
private bool boost;
private int combo;
private int minpoints;
private int maxpoints;
private int utime;
private int uxp;
private int uscore;
private int uertime;
private int uerscore;
private int uregress;
private int uplustime;
/// <summary>
/// Counts judged moves, used to trigger a stage every ten.
/// </summary>
private int hod;
private float counter;
/// <summary>
/// Total saved XP, while gamexp holds only the XP earned in this session, which DoubleResult adds a
/// second time.
/// </summary>
private float xppoints;
private float xpkoeff;
private float boosttime;
/// <summary>
/// The time scale at the moment the game froze, restored when play continues.
/// </summary>
private float lasttime;
private float gamexp;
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
public InGameUI ingameui;
public Canvas endcanv;
public Datasheet datasheet;
public Translate2 locale;
private string[] uarray;
private AudioSource[] audioSources;
private Light[] lights;



void Start () {
    Screen.sleepTimeout = SleepTimeout.NeverSleep; 
    
    GameObject.Find("AudioTheme(Clone)").GetComponent<GoogleAnalyticsV4>().LogScreen("Scene1");
    booster.enabled =false;
    booster.text = locale.langdata[8]+"1. "+locale.langdata[18];
    StartCoroutine(ShowBooster());
    // Upgrades are stored as a comma list whose first seven entries map in order to the fields
    // below; fewer entries or non-numeric text throws here.
    uarray = datasheet.LoadMyPrefs("Upgrades").Split(',');
    utime = int.Parse(uarray[0]);
    uxp = int.Parse(uarray[1]);
    uscore = int.Parse(uarray[2]);
    uertime = int.Parse(uarray[3]);
    uerscore = int.Parse(uarray[4]);
    uregress = int.Parse(uarray[5]);
    uplustime = int.Parse(uarray[6]);
    xppoints = int.Parse(datasheet.LoadMyXP());
    // Base of 20 seconds plus one per time upgrade, e.g. utime 3 gives 23.
    counter = 20f+utime;
    combo = 0;
    combotext.enabled =false;
    // An unlisted setting leaves both bounds and xpkoeff at 0, so every target is 0 and successes
    // earn no XP.
    switch (datasheet.LoadMyPrefs("Points")) {
        case "10-100":
            minpoints = 10;
            maxpoints = 100;
            xpkoeff = 1f;
            hex1.GetComponent<HexClick>().koeff = 1;
            hex2.GetComponent<HexClick>().koeff = 1;
            break;
        case "100-500":
            minpoints = 100;
            maxpoints = 500;
            xpkoeff = 1.5f;
            hex1.GetComponent<HexClick>().koeff = 2;
            hex2.GetComponent<HexClick>().koeff = 2;
            break;
        case "500-999":
            minpoints = 500;
            maxpoints = 1000;
            xpkoeff = 2f;
            hex1.GetComponent<HexClick>().koeff = 3;
            hex2.GetComponent<HexClick>().koeff = 3;
            break;
    }
    hex1.GetComponent<HexClick>().regress=0.02f*uregress;
    hex2.GetComponent<HexClick>().regress=0.02f*uregress;
    // Integer Random.Range excludes the maximum, so "10-100" deals 10 to 99 and "500-999" deals up
    // to 999.
    points1.text = Random.Range(minpoints, maxpoints).ToString();
    points2.text = Random.Range(minpoints, maxpoints).ToString();
    // Parks the end menu at y=426; MenuShow and MenuHide slide it between here and the origin.
    endlist.transform.localPosition = new Vector3(0f,426f,0f);
    StartCoroutine(RotateMeNow());
}


void Update () {
if (counter > 0) {
    // Scaled by Time.deltaTime, so the countdown stops when timeScale is 0 and runs faster or
    // slower under speed boosters.
    counter-=Time.deltaTime;
    timer.text = System.Math.Round(counter,1).ToString();
} else if (counter <=0f && levelend == false) {
    levelend = true;
    lasttime = Time.timeScale;
    // Freezing time also stops the deltaTime-based hex rotations; the menu slides still move
    // because they use fixed steps.
    Time.timeScale = 0f;
    timer.text = "0";
    if (ingameui.soundson) {  
       acomplete.Play();
    }
    EndLevel();
}

if (stop) {
    hod++;
    // Locks both hexes until ReRotateMeNow releases them.
    hex1.GetComponent<HexClick>().stop = true;
    hex2.GetComponent<HexClick>().stop = true;

    // A move succeeds only if clickedpoints is at least both targets, e.g. with 40 and 75 shown,
    // 75 passes and 40 fails.
    if (clickedpoints >= int.Parse(points1.text) && clickedpoints >= int.Parse(points2.text)) {
        if (ingameui.soundson) { 
            agood.Play();
        }
        // Bonus of 1 second plus 5% per uplustime level, e.g. level 4 adds 1.2 seconds.
        counter += 1f+1f*(uplustime*0.05f);
        // XP per success is (1 + 0.1·uxp)·xpkoeff, e.g. uxp 2 in the 100-500 range gives 1.2·1.5 =
        // 1.8.
        xppoints+=(1f+0.1f*uxp)*xpkoeff;
        gamexp+=(1f+0.1f*uxp)*xpkoeff;
        combo++;
        timer.text = System.Math.Round(counter,1).ToString();
        GameObject.Find(hexname+"cube").GetComponent<Renderer>().material = greenmat;
        // From the fifth success in a row, each combo step adds 10% of clickedpoints; e.g. 75
        // points, combo 5, uscore 2 gives 75 + 38 + 15 = 128.
        if (combo >= 5) {
            combotext.text = locale.langdata[4]+combo;
            combotext.enabled = true;
            score.text = (int.Parse(score.text)+clickedpoints+Mathf.RoundToInt(clickedpoints*0.1f*combo)+Mathf.RoundToInt(clickedpoints*0.1f*uscore)).ToString();
            
            if (combo >= 50) {
                // Once combo reaches 50, full progress is reported again on every further success.
                Social.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER", 100, (bool success) => {});
            }
        } else {  
            score.text = (int.Parse(score.text)+clickedpoints+Mathf.RoundToInt(clickedpoints*0.1f*uscore)).ToString();
        }
        
        stop = false;
    } else {
        if (ingameui.soundson) {  
            abad.Play();
        }
        GameObject.Find(hexname+"cube").GetComponent<Renderer>().material = redmat;
        // A miss subtracts clickedpoints, softened by 5% per uerscore level, e.g. 40 points with
        // uerscore 2 costs 36; the result is clamped at 0 below.
        score.text = (int.Parse(score.text)-clickedpoints+Mathf.RoundToInt(clickedpoints*0.05f*uerscore)).ToString();
        if (int.Parse(score.text) < 0) {
            score.text = "0";
        }
        // Penalty of 2 seconds minus 5% per uertime level; it may push counter to zero or below,
        // ending the level on the next frame.
        counter -= 2f - 1f*(uertime*0.05f);
        combo = 0;
        combotext.enabled = false;
        timer.text = System.Math.Round(counter,1).ToString();
        stop = false;
    }
    // Fires at moves 10, 20, 30 and so on, never at 0.
    if ((hod % 10) == 0 && hod!=0) {
        level +=1;
        StartCoroutine(NextStage());
    }
    // The hexes stay locked until this turn finishes.
    StartCoroutine(ReRotateMeNow());
}
 
}


/*Rotate for the first lunch*/
IEnumerator RotateMeNow() {
    // Turns both hexes half a turn at 400 degrees per scaled second; the last step is clamped so
    // the total is exactly 180, e.g. at 60 fps steps are about 6.7 degrees.
    float currentAngle = 0f;
    while (true) {
        float step = 400f * Time.deltaTime;
        if (currentAngle + step > 180f) {
            step = 180f - currentAngle;
            hex1.transform.Rotate(Vector3.up, step);
            hex2.transform.Rotate(Vector3.up, step);
            break;
        }
        currentAngle += step;
        hex1.transform.Rotate(Vector3.up, step);
        hex2.transform.Rotate(Vector3.up, step);
        yield return null;
    }
}
 
/*Rotate for the next lunch*/
IEnumerator ReRotateMeNow() {
    // Same half-turn, then deals new targets, unlocks and restarts both HexClick components,
    // resets both cubes to blue and chains RotateMeNow, so each round turns the hexes a full 360
    // degrees.
    float currentAngle = 0f;
    while (true) {
        float step = 400f * Time.deltaTime;
        if (currentAngle + step > 180f) {
            step = 180f - currentAngle;
            hex1.transform.Rotate(Vector3.up, step);
            hex2.transform.Rotate(Vector3.up, step);
            points1.text = Random.Range(minpoints, maxpoints).ToString();
            points2.text = Random.Range(minpoints, maxpoints).ToString();
            hex1.GetComponent<HexClick>().stop = false;
            hex2.GetComponent<HexClick>().stop = false;
            hex1.GetComponent<HexClick>().ReStart();
            hex2.GetComponent<HexClick>().ReStart();
            cube1.GetComponent<Renderer>().material = bluemat;
            cube2.GetComponent<Renderer>().material = bluemat;
            StartCoroutine(RotateMeNow());
            helper = true;
            break;
        }
        currentAngle += step;
        hex1.transform.Rotate(Vector3.up, step);
        hex2.transform.Rotate(Vector3.up, step);
        yield return null;
    }
}

/*Show game over menu*/
public void EndLevel() {
    // XP is saved whether or not the score beats the stored Mode2 best; only a higher score
    // overwrites it and sets the Highscore flag.
    endxp.text = locale.langdata[5]+Mathf.RoundToInt(xppoints);
    endscore.text = locale.langdata[6]+score.text;
    if (int.Parse(score.text) > int.Parse(datasheet.LoadScore("Mode2"))) {
        endhighscore.enabled =true;
        endbestscore.text = locale.langdata[7]+score.text;
        datasheet.SaveMyPrefs("Highscore","Mode2");
        datasheet.SaveScore("Mode2",score.text);
    } else {
        endhighscore.enabled =false;
        endbestscore.text = locale.langdata[7]+datasheet.LoadScore("Mode2");
    }
    datasheet.SaveMyXP(Mathf.RoundToInt(xppoints).ToString());
    endcanv.enabled =true;
    StartCoroutine(MenuShow());
}

/*Plus 10 seconds*/
public void Plus10Ads() {
    // Shows a rewarded video only if one is ready; otherwise the button does nothing.
    ShowOptions options = new ShowOptions();
    options.resultCallback = Plus10Result;
    if (Advertisement.IsReady("rewardedVideo")) {
      Advertisement.Show("rewardedVideo", options);
    }
}

private void Plus10Result(ShowResult result) {
    switch (result) {
        case ShowResult.Finished:
            // Sets the timer to 10 rather than adding, since it has already reached zero, then
            // restores the saved time scale and clears levelend so a later timeout ends the level
            // again.
            counter = 10f;
            timer.text = System.Math.Round(counter,1).ToString();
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

public void Plus10XP() {
    // Costs 50 XP; with less, nothing happens and the game stays frozen.
    if (xppoints >= 50f) {
        xppoints -=50;
        datasheet.SaveMyXP(Mathf.RoundToInt(xppoints).ToString());
        counter = 10f;
        StartCoroutine(MenuHide());
        Time.timeScale = lasttime;
        levelend = false;
    }
}

/*Double xp*/
public void DoubleXP() {
    ShowOptions options = new ShowOptions();
    options.resultCallback = DoubleResult;
    if (Advertisement.IsReady("rewardedVideo")) {
      Advertisement.Show("rewardedVideo", options);
    }
}

private void DoubleResult(ShowResult result) {
    switch (result) {
        case ShowResult.Finished:
            // Adds this session's XP once more and zeroes gamexp, so a second finished video adds
            // nothing.
            xppoints = xppoints + gamexp;
            datasheet.SaveMyXP(Mathf.RoundToInt(xppoints).ToString());
            gamexp = 0f;
            endxp.text = locale.langdata[5]+Mathf.RoundToInt(xppoints);
            break;
        case ShowResult.Skipped:
            break;
        case ShowResult.Failed:
            break;
        }
}

/*Restart*/
public void RestartLevel() {
    datasheet.SaveMyXP(Mathf.RoundToInt(xppoints).ToString());
    // Resets the time scale, which the level end or a speed booster may have changed, before
    // reloading.
    Time.timeScale = 1f;
    SceneManager.LoadScene("Scene1");
}

/*Go to main game*/
public void MainMenu() {
    datasheet.SaveMyXP(Mathf.RoundToInt(xppoints).ToString());
    Time.timeScale = 1f;
    // Puts the music pitch back to normal, since speed boosters change it.
    GameObject.Find("AudioTheme(Clone)").GetComponent<AudioSource>().pitch = Time.timeScale;
    //Show video advertisement
    if (Random.Range(0, 2) == 0) {
        if (!Advertisement.isInitialized) {
            Advertisement.Initialize("GAME_ID_PLACEHOLDER");
        }
        if (Advertisement.IsReady("video")) {
            Advertisement.Show("video");
        }
    }
    SceneManager.LoadScene("MainScene");
}

/* Game end show*/
IEnumerator MenuShow() {
    // Moves 40 units per frame without deltaTime so it works while time is frozen: ten full steps
    // cover 400, then a final step of 26 reaches the origin.
    float distance = 0f;
    if (ingameui.soundson) { 
        
        aleft.Play();
    }
    while (true) {
        float step = 40f;
        if (distance + step > 426f) {
            step = 426f - distance;
            endlist.transform.localPosition = Vector3.MoveTowards(endlist.transform.localPosition, new Vector3(0f,0f,0f), step);
            break;
        }
        distance += step;
        endlist.transform.localPosition = Vector3.MoveTowards(endlist.transform.localPosition, new Vector3(0f,0f,0f), step);
        yield return null;
    }
}
/* Game end hide*/
IEnumerator MenuHide() {
    // Same slide back to y=426, disabling the end canvas on the last step.
    float distance = 0f;
    if (ingameui.soundson) {
        aright.Play();
    }
    while (true) {
        float step = 40f;
        if (distance + step > 426f) {
            step = 426f - distance;
            endlist.transform.localPosition = Vector3.MoveTowards(endlist.transform.localPosition, new Vector3(0f,426f,0f), step);
            endcanv.enabled = false;
            break;
        }
        distance += step;
        endlist.transform.localPosition = Vector3.MoveTowards(endlist.transform.localPosition, new Vector3(0f,426f,0f), step);
        yield return null;
    }
}

/*Booster*/
IEnumerator Booster() {
    // Picks one of twelve effects uniformly; each shows its banner, applies the effect, waits
    // until NextStage clears boost, then undoes it.
    switch (Random.Range(0, 12)){
    case 0: 
        booster.text = locale.langdata[8]+level+". "+locale.langdata[9];
        StartCoroutine(ShowBooster());
        Time.timeScale = 2f;
        // Only audio sources present now get their pitch changed and later restored.
        audioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
        foreach (var audioSource in audioSources) {
            audioSource.pitch = Time.timeScale;
        }
        while (boost) {
            yield return null;
        }
        // Restores 1 rather than the time scale from before the booster.
        Time.timeScale = 1f;
        foreach (var audioSource in audioSources) {
            audioSource.pitch = Time.timeScale;
        }
        audioSources = null;
        break;
    case 1:
        booster.text = locale.langdata[8]+level+". "+locale.langdata[10];
        StartCoroutine(ShowBooster());
        Time.timeScale = 0.5f;
        audioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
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
        booster.text = locale.langdata[8]+level+". "+locale.langdata[11];
        StartCoroutine(ShowBooster());
        // Clearing the Mirror flags makes its pre-cull flip the projection; setting stop at the
        // end makes it restore the projection and culling, though the component stays enabled.
        GetComponent<Mirror>().stop = false;
        GetComponent<Mirror>().stoprender = false;
        GetComponent<Mirror>().enabled = true;
        while (boost) {
            yield return null;
        }
        GetComponent<Mirror>().stop = true;
        break;  
    case 3:
        booster.text = locale.langdata[8]+level+". "+locale.langdata[12];
        StartCoroutine(ShowBooster());
        while (boost) {
            if (helper) {
                // Paints the larger target's cube green once per round; ties favour cube1.
                if (int.Parse(points1.text) >= int.Parse(points2.text)) {
                    cube1.GetComponent<Renderer>().material = greenmat;
                } else {
                    cube2.GetComponent<Renderer>().material = greenmat;
                }
                helper = false;
            }
            yield return null;
        }
        break;
    case 4: 
        booster.text = locale.langdata[8]+level+". "+locale.langdata[13];
        StartCoroutine(ShowBooster());
        Vector3 originalCamPos = Camera.main.transform.position;
        while (boost) {
            // percentComplete is fixed at 0.2, so damper is always 1 and each frame offsets the
            // camera by up to 4 units in x and y.
            float percentComplete = 0.2f;
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
            float x = Random.value * 2.0f - 1.0f;
            float y = Random.value * 2.0f - 1.0f;
            x *= 4f * damper;
            y *= 4f * damper;
            Camera.main.transform.position = new Vector3(originalCamPos.x+x,originalCamPos.y+y,originalCamPos.z);
            yield return null;
        }
        Camera.main.transform.position = originalCamPos;
        break;
    case 5: 
        booster.text = locale.langdata[8]+level+". "+locale.langdata[14];
        StartCoroutine(ShowBooster());
        Camera.main.transform.rotation = new Quaternion(0f,0f,180f,0f);
        while (boost) {
            yield return null;
        }
        Camera.main.transform.rotation = new Quaternion(0f,0f,0f,0f);
        break;
    case 6:
        booster.text = locale.langdata[8]+level+". "+locale.langdata[15];
        StartCoroutine(ShowBooster());
        // Dims both numbers to dark, half-transparent text; afterwards they become opaque white,
        // not their previous colour.
        points1.color = new Color(0.1f,0.1f,0.1f,0.5f);
        points2.color = new Color(0.1f,0.1f,0.1f,0.5f);
        while (boost) {
            yield return null;
        }
        points1.color = new Color(1f,1f,1f,1f);
        points2.color = new Color(1f,1f,1f,1f);
        break;
    case 7:
        booster.text = locale.langdata[8]+level+". "+locale.langdata[16];
        StartCoroutine(ShowBooster());
        // Halves the hex scale and lowers every light; the end sets fixed values of 1.1 intensity
        // and scale 10, not the earlier ones.
        lights = FindObjectsOfType(typeof(Light)) as Light[];
        foreach (var onelight in lights) {
            onelight.intensity = 0.5f;
        }
        hex1.transform.localScale = new Vector3(5f,5f,5f);
        hex2.transform.localScale = new Vector3(5f,5f,5f);
        while (boost) {
            yield return null;
        }
        foreach (var onelight in lights) {
            onelight.intensity = 1.1f;
        }
        hex1.transform.localScale = new Vector3(10f,10f,10f);
        hex2.transform.localScale = new Vector3(10f,10f,10f);
        lights = null;
        break;
    case 8: 
        booster.text = locale.langdata[8]+level+". "+locale.langdata[17];
        StartCoroutine(ShowBooster());
        while (boost) {
            // Rolls the camera 10 degrees per scaled second until the booster ends.
            Camera.main.transform.Rotate(new Vector3(0,0,1), 10*Time.deltaTime);
            yield return null;
        }
        Camera.main.transform.rotation = new Quaternion(0f,0f,0f,0f);
        break;
    case 9:
        booster.text = locale.langdata[8]+level+". "+locale.langdata[18];
        StartCoroutine(ShowBooster());
        // Shows the banner only; no effect is applied.
        while (boost) {
            yield return null;
        }
        break;
    case 10: 
        booster.text = locale.langdata[8]+level+". "+locale.langdata[19];
        StartCoroutine(ShowBooster());
        while (boost) {
            // Adds 0.1 s every 0.091 scaled seconds while Update removes about 0.091, so the timer
            // creeps upward instead of falling.
            counter+=0.1f;
            yield return new WaitForSeconds(0.091f);
        }
        break;
    case 11: 
        booster.text = locale.langdata[8]+level+". "+locale.langdata[20];
        StartCoroutine(ShowBooster());
        int tempmin = minpoints;
        // Makes every deal, including those from ReRotateMeNow, equal to maxpoints - 1, e.g. 99
        // for both in the 10-100 range; the old minimum is restored afterwards.
        minpoints = maxpoints-1;
        points1.text = Random.Range(minpoints, maxpoints).ToString();
        points2.text = Random.Range(minpoints, maxpoints).ToString();
        while (boost) {
            yield return null;
        }
        minpoints = tempmin;
        break;
    }
    booster.enabled = false;
}

IEnumerator ShowBooster() {
    // Grows the banner from 0.1 to about 0.5 in 0.05 steps every 0.02 scaled seconds, holds it one
    // second, then hides it.
    booster.rectTransform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
    booster.enabled =true;      
    while (true) {
        if (booster.rectTransform.localScale.x >= 0.5f) {
            yield return new WaitForSeconds(1f);
            booster.enabled =false;
            break;
        }   
        booster.rectTransform.localScale = new Vector3(booster.rectTransform.localScale.x+0.05f, booster.rectTransform.localScale.y+0.05f,booster.rectTransform.localScale.z+0.05f);
        yield return new WaitForSeconds(0.02f);
    }
    yield return null;
}

/*Next sage and booster*/
IEnumerator NextStage() {   
    // Clearing boost ends the running Booster, which undoes its effect before a new one starts.
    boost = false;
    if (ingameui.soundson) {
        aair.Play();
    }
    float currentAngle = 0f;
    bool direct = false;
    if (Random.Range(0, 2) == 1) {
         direct = true;
    }
    // Random tint with alpha 0.3, approached during the spin.
    Color targetcolor = new Color(Random.Range(0.01f, 1f), Random.Range(0.01f, 1f), Random.Range(0.01f, 1f), 0.3f);

    while (true) {
        // Fixed 5 degrees per frame, so the spin takes 36 frames regardless of time scale.
        float step = 5f;
        if (currentAngle + step > 180f) {
            step = 180f - currentAngle;
            if (direct) {
                cifres.transform.Rotate(Vector3.right, step);
            } else {
                cifres.transform.Rotate(Vector3.up, step);
            } 
            // Set before Booster starts so its wait loops run.
            boost = true;
            StartCoroutine(Booster());
            break;
        }
        currentAngle += step;
        if (direct) {
            cifres.transform.Rotate(Vector3.right, step);
        } else {
            cifres.transform.Rotate(Vector3.up, step);
        }
        // The lerp factor ping-pongs with Time.time between 0 and 1, so the sun tint moves toward
        // the target only while cifres spins.
        sun.GetComponent<Renderer>().material.SetColor ("_TintColor", Color.Lerp (sun.GetComponent<Renderer>().material.GetColor ("_TintColor"), targetcolor, Mathf.PingPong (Time.time, 1)));

        

        yield return null;
    }
}


}

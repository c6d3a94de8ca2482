/*
 * Drives the in-game pause menu and the sound and music toggles. Pausing saves Time.timeScale,
 * sets it to 0 and slides uilist from y 426 down to y 0; resuming slides it back and only at the
 * end restores the saved scale and hides pausecanv. The toggles flip soundson and musicon, swap
 * sprites and labels, and persist the choice in the "Sound" and "Music" PlayerPrefs keys that
 * Start reads back.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InGameUI : MonoBehaviour
{
    public Canvas pausecanv;
    public GameObject uilist;
    public AudioSource click;
    public AudioSource shuh1;
    public AudioSource shuh2;
    public AudioSource theme;
    public Image sounds;
    public Image music;
    public Text soundstext;
    public Text musictext; 
    public Translate2 locale;
    public bool soundson;
    public bool musicon;
    float lasttime;
    // Use this for initialization
    void Start()
    {
        // Finds the theme source by the name Unity gives an instantiated copy; that object must
        // exist when Start runs.
        theme = GameObject.Find("AudioTheme(Clone)").GetComponent<AudioSource>();
        theme.pitch = 1.0f;
        // Only "Sound" is checked because both keys are written together on first run.
        if(PlayerPrefs.HasKey("Sound"))
        {
            if(PlayerPrefs.GetInt("Sound") == 1)
                soundson = true;
            else
                soundson = false;

            if(PlayerPrefs.GetInt("Music") == 1)
                musicon = true;
            else
                musicon = false;
        }else
        {
            PlayerPrefs.SetInt("Sound", 1);
            PlayerPrefs.SetInt("Music", 1);
            soundson = true;
            musicon = true;
        }

        // Only the off state swaps sprites here; the on sprites stay as set in the scene. langdata
        // entries 0 to 3 serve as the music-on, music-off, sound-on and sound-off labels.
        if(!soundson)
        {
            sounds.sprite = Resources.Load<Sprite>("soundoff");
            soundstext.text = locale.langdata[3];
        }else
            soundstext.text = locale.langdata[2];
        
        if(!musicon)
        {
            music.sprite = Resources.Load<Sprite>("musicoff");
            musictext.text = locale.langdata[1];
        }else
            musictext.text = locale.langdata[0];
        // Puts the menu at its hidden position, the same point MenuHide returns to.
        uilist.transform.localPosition = new Vector3(-35, 426f, 0);
        
    }

    public void GamePaused()
    {
        if(soundson)        
            click.Play();
        pausecanv.enabled = true;
        // The scale is saved before it is zeroed so that MenuHide can restore the speed the game
        // had.
        lasttime = Time.timeScale;
        Time.timeScale = 0;
        if(soundson)
            shuh1.Play();
        StartCoroutine(MenuShow());

    }

    public void GameResumed()
    {
        if(soundson)        
            click.Play();
        if(soundson)
            shuh2.Play();
        StartCoroutine(MenuHide());
    }

    IEnumerator MenuShow()
    {
        float distance = 0f;
        // yield return null waits one frame regardless of timeScale, so the slide runs while the
        // game is paused; 40 units per frame covers 426 in ten full steps plus a last step of 26.
        while (true)
        {
            var step = 40f;
            if (distance + step > 426f)
            {
                step = 426f - distance; uilist.transform.localPosition = Vector3.MoveTowards(uilist.transform.localPosition, new Vector3(-35, 0f, 0), step);
                break;
            }
            distance += step;
            uilist.transform.localPosition = Vector3.MoveTowards(uilist.transform.localPosition, new Vector3(-35, 0f, 0), step);
            yield return null;
        }
       
    }

     IEnumerator MenuHide()
    {
        float distance = 0f;
        while (true)
        {
            var step = 40f;
            if (distance + step > 426f)
            {
                step = 426f - distance;
                uilist.transform.localPosition = Vector3.MoveTowards(uilist.transform.localPosition, new Vector3(-35, 426f, 0), step);
                // The canvas is hidden and time restored only after the slide ends, so the game
                // stays frozen during the animation.
                pausecanv.enabled = false;
                Time.timeScale = lasttime;
                break;
            }
            distance += step;
            uilist.transform.localPosition = Vector3.MoveTowards(uilist.transform.localPosition, new Vector3(-35, 426f, 0), step);
            yield return null;
        }
    }

    public void SoundSwitch()
    {
        soundson = !soundson;
         if(!soundson)
         {
             sounds.sprite = Resources.Load<Sprite>("soundoff");
             soundstext.text = locale.langdata[3];
             PlayerPrefs.SetInt("Sound", 0);
         }
         else
         {
            click.Play();
            sounds.sprite = Resources.Load<Sprite>("soundon");
             soundstext.text = locale.langdata[2];
             PlayerPrefs.SetInt("Sound", 1);
         }
    }

    public void MusicSwitch()
    {
        musicon = !musicon;
         if(!musicon)
         {
             music.sprite = Resources.Load<Sprite>("musicoff");
             musictext.text = locale.langdata[1];
             theme.Stop();
             PlayerPrefs.SetInt("Music", 0);
         }
         else
         {
             if(soundson)
                click.Play();
             music.sprite = Resources.Load<Sprite>("musicon");
             musictext.text = locale.langdata[0];
             theme.Play();
             PlayerPrefs.SetInt("Music", 1);
         }
    }

    public void ReloadLevel()
    {
        // timeScale is global and survives a scene load, so it is reset first; otherwise a reload
        // from the paused menu would start frozen.
        Time.timeScale = 1f;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}

/*
 * Runs one timed round-based mode: three hexes with random numbers spin in, and the player must
 * pick the largest before the countdown runs out. Start reads saved upgrades and the chosen points
 * range, then Update both drains the timer and settles each pick that other code reports through
 * stop, clickedpoints and hexname. Each pick adjusts score, time, XP and combo, then ReRotateMeNow
 * spins the hexes and deals new numbers. Every tenth pick, NextStage ends the current booster and
 * starts a random one, and at zero time EndLevel freezes play and slides in the results panel.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class Mode3_100 : MonoBehaviour
{
	public GameObject hex1, hex2, hex3;
	public GameObject cube1, cube2, cube3;
	public GameObject endlist;
	public GameObject cifres;
	public GameObject sun;
	public Text timer, score, points1, points2, points3, endhighscore, endbestscore, endxp, endscore, combotext, booster;
	/// <summary>
	/// Nothing in this class sets stop to true; Update handles one pick whenever it is true and
	/// clears it in both branches.
	/// </summary>
	public bool stop;
	public int clickedpoints;
	public string hexname;
	public Material bluemat, greenmat, redmat;
	public AudioSource agood, abad, aleft, aright, aclick, acomplete, aair;
	public InGameUI ingameui;
	public Canvas endcanv;
	public Datasheet datasheet;
	public Translate2 locale;

	private bool levelend;
	/// <summary>
	/// Set after every re-deal so booster case 3 highlights the winning cube once per round, not
	/// every frame.
	/// </summary>
	private bool helper;
	/// <summary>
	/// True while a booster is active; each Booster case loops on it, so clearing it in NextStage
	/// is what ends the effect and runs that case's restore code.
	/// </summary>
	private bool boost;
	private int combo;
	private int minpoints;
	private int maxpoints;
	private int level = 1;
	private int utime;
	private int uxp;
	private int uscore;
	private int uertime;
	private int uerscore;
	private int uregress;
	private int uplustime;
	/// <summary>
	/// Count of picks settled, right or wrong; it drives the level change every ten picks.
	/// </summary>
	private int hod;
	private float counter;
	private float xppoints;
	private float xpkoeff;
	/// <summary>
	/// Time scale saved at level end, so continuing restores a running speed booster (2 or 0.5)
	/// rather than 1.
	/// </summary>
	private float lasttime;
	private float boosttime;
	private float gamexp;
	private string [] uarray;
	private AudioSource[] audioSources;
	private Light[] lights;

	void Start()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		GameObject.Find("AudioTheme(Clone)").GetComponent<GoogleAnalyticsV4>().LogScreen("Scene2");
		booster.enabled = false;
		booster.text = locale.langdata[8]+"1. "+locale.langdata[18];
		StartCoroutine("ShowBooster");
		// Expects at least seven comma-separated integers; a shorter or non-numeric string makes
		// the indexing or int.Parse throw.
		uarray = datasheet.LoadMyPrefs("Upgrades").Split(',');
		utime = int.Parse(uarray[0]);
		uxp = int.Parse(uarray[1]);
		uscore = int.Parse(uarray[2]);
		uertime = int.Parse(uarray[3]);
		uerscore = int.Parse(uarray[4]);
		uregress = int.Parse(uarray[5]);
		uplustime = int.Parse(uarray[6]);
		xppoints = int.Parse(datasheet.LoadMyXP());
		// Base round time is 20 seconds plus the time upgrade, e.g. utime 3 gives 23 seconds.
		counter = 20+utime;
		combo = 0;
		combotext.enabled = false;
		// An unmatched value leaves minpoints and maxpoints at 0 and xpkoeff at 0, so every number
		// is 0 and picks give no XP.
		switch(datasheet.LoadMyPrefs("Points"))
		{
		case "10-100":
			minpoints = 10;
			maxpoints = 100;
			xpkoeff = 1;
			hex1.GetComponent<Hexclick2>().koeff = 1;
			hex2.GetComponent<Hexclick2>().koeff = 1;
			hex3.GetComponent<Hexclick2>().koeff = 1;
			break;
		case "100-500":
			minpoints = 100;
			maxpoints = 500;
			xpkoeff = 1.5f;
			hex1.GetComponent<Hexclick2>().koeff = 2;
			hex2.GetComponent<Hexclick2>().koeff = 2;
			hex3.GetComponent<Hexclick2>().koeff = 2;
			break;
		case "500-999":
			minpoints = 500;
			maxpoints = 1000;
			xpkoeff = 2;
			hex1.GetComponent<Hexclick2>().koeff = 3;
			hex2.GetComponent<Hexclick2>().koeff = 3;
			hex3.GetComponent<Hexclick2>().koeff = 3;
			break;
		}
		// Each regress level adds 0.02, e.g. uregress 5 gives 0.1.
		hex1.GetComponent<Hexclick2>().regress = 0.02f*uregress;
		hex2.GetComponent<Hexclick2>().regress = 0.02f*uregress;
		hex3.GetComponent<Hexclick2>().regress = 0.02f*uregress;
		// The integer Random.Range excludes the maximum, so "10-100" deals 10 to 99 and "500-999"
		// deals 500 to 999.
		points1.text = UnityEngine.Random.Range(minpoints, maxpoints).ToString();
		points2.text = UnityEngine.Random.Range(minpoints, maxpoints).ToString();
		points3.text = UnityEngine.Random.Range(minpoints, maxpoints).ToString();
		endlist.transform.localPosition = new Vector3(0, 426, 0);
		StartCoroutine("RotateMeNow");
	}

	void Update()
	{
		// At time scale 0, deltaTime is 0, so after level end the counter stays at or below zero
		// until a continue resets it.
		if (counter > 0)
		{
			counter -= Time.deltaTime;
			timer.text = (Math.Round(counter,1)).ToString();
		}
		else if ((counter <= 0)&(!levelend))
		{
			// levelend stops this branch from running EndLevel again on later frames.
			levelend = true;
			lasttime = Time.timeScale;
			Time.timeScale = 0;
			timer.text = "0";
			if(ingameui.soundson)
				acomplete.Play();
			EndLevel();
		}

		if (stop == true)
		{
			hod++;
			// Blocks further input on the hexes until ReRotateMeNow re-enables them.
			hex1.GetComponent<Hexclick2>().stop = true;
			hex2.GetComponent<Hexclick2>().stop = true;
			hex3.GetComponent<Hexclick2>().stop = true;

			// A pick wins only if it is at least as large as all three numbers, so choosing any of
			// several tied maxima counts.
			if ((clickedpoints >= int.Parse(points1.text))&&
				(clickedpoints >= int.Parse(points2.text))&&
				(clickedpoints >= int.Parse(points3.text)))
			{
				if(ingameui.soundson)
					agood.Play();
				// Each time upgrade adds 0.05 seconds to the 1-second reward, e.g. uplustime 4
				// gives 1.2 seconds.
				counter += 1+(1*uplustime*0.05f);

				// The XP per win is (2 + 0.2 × uxp) × xpkoeff, e.g. uxp 5 with "100-500" gives 3 ×
				// 1.5 = 4.5. gamexp keeps this run's share for DoubleXP.
				xppoints = xppoints + ((2 + (0.2f * uxp)) * xpkoeff);
				gamexp = gamexp + ((2 + (0.2f * uxp)) * xpkoeff);
				combo++;
				
				timer.text = (Math.Round(counter,1)).ToString();
				GameObject.Find(hexname + "cube").GetComponent<Renderer>().material = greenmat;
				if (combo >= 5)
				{
					combotext.text = locale.langdata[4] + combo;
					combotext.enabled = true;
					// Combo and score upgrades each add a rounded 10% per level, e.g. 200 points
					// at combo 6 with uscore 2 adds 200 + 120 + 40 = 360.
					score.text = (int.Parse(score.text) + clickedpoints + Mathf.RoundToInt(clickedpoints * 0.1f * combo) + Mathf.RoundToInt(clickedpoints * 0.1f * uscore)).ToString();
					if (combo >= 50)
						Social.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER",100,(bool success) => { });
				}
				else
				{
					score.text = (int.Parse(score.text) + clickedpoints + Mathf.RoundToInt(clickedpoints*0.1f*uscore)).ToString();
				}
				stop=false;
			}
			else
			{
				if(ingameui.soundson)
					abad.Play();
				GameObject.Find(hexname + "cube").GetComponent<Renderer>().material = redmat;
				// The penalty is the picked value minus 5% per uerscore level, e.g. 200 with
				// uerscore 4 subtracts 160, and the total is clamped to 0 below.
				score.text = (int.Parse(score.text) - clickedpoints + Mathf.RoundToInt(clickedpoints*0.05f*uerscore)).ToString();
				if(int.Parse(score.text) < 0)
					score.text = "0";
				// Each uertime level shortens the 2-second loss by 0.05, e.g. uertime 10 costs 1.5
				// seconds.
				counter -= 2-(1*uertime*0.05f);
				combo = 0;
				combotext.enabled = false;
				timer.text = (Math.Round(counter,1)).ToString();
				stop=false;
			}
			// hod is already incremented here, so the level rises on picks 10, 20, 30 and so on.
			if(hod%10 == 0 && hod != 0)
			{
				level++;
				StartCoroutine("NextStage");
			}
			StartCoroutine("ReRotateMeNow");
		}
	}

	/// <summary>
	/// Turns all three hexes 180 degrees at 400 degrees per second of scaled time, and trims the
	/// last step so the total is exactly 180.
	/// </summary>
	IEnumerator RotateMeNow()
	{
		float currentAngle = 0f;
		while (true)
		{
			float step = 400f * Time.deltaTime;
			if (currentAngle + step >180f)
			{
				step = 180f - currentAngle;
				hex1.transform.Rotate(Vector3.up,step);
				hex2.transform.Rotate(Vector3.up,step);
				hex3.transform.Rotate(Vector3.up,step);
				break;
			}
			currentAngle += step;
			hex1.transform.Rotate(Vector3.up,step);
			hex2.transform.Rotate(Vector3.up,step);
			hex3.transform.Rotate(Vector3.up,step);
			
			yield return null;
		}
	}

	/// <summary>
	/// Does the same 180-degree turn, then deals new numbers, re-enables and resets the hexes, sets
	/// the cubes back to blue and chains RotateMeNow, so each round is a full 360-degree spin.
	/// </summary>
	IEnumerator ReRotateMeNow()
	{
		float currentAngle = 0f;
		while (true)
		{
			float step = 400f * Time.deltaTime;
			if (currentAngle + step >180f)
			{
				step = 180f - currentAngle;
				hex1.transform.Rotate(Vector3.up,step);
				hex2.transform.Rotate(Vector3.up,step);
				hex3.transform.Rotate(Vector3.up,step);
				points1.text = UnityEngine.Random.Range(minpoints, maxpoints).ToString();
				points2.text = UnityEngine.Random.Range(minpoints, maxpoints).ToString();
				points3.text = UnityEngine.Random.Range(minpoints, maxpoints).ToString();
				hex1.GetComponent<Hexclick2>().stop = false;
				hex2.GetComponent<Hexclick2>().stop = false;
				hex3.GetComponent<Hexclick2>().stop = false;
				hex1.GetComponent<Hexclick2>().ReStart();
				hex2.GetComponent<Hexclick2>().ReStart();
				hex3.GetComponent<Hexclick2>().ReStart();
				cube1.GetComponent<Renderer>().material = bluemat;
				cube2.GetComponent<Renderer>().material = bluemat;
				cube3.GetComponent<Renderer>().material = bluemat;
				StartCoroutine("RotateMeNow");
				helper = true;
				break;
			}
			currentAngle += step;
			hex1.transform.Rotate(Vector3.up,step);
			hex2.transform.Rotate(Vector3.up,step);
			hex3.transform.Rotate(Vector3.up,step);
			
			yield return null;
		}
	}

	public void EndLevel()
	{
		endxp.text = locale.langdata[5]+Mathf.RoundToInt(xppoints);
		endscore.text = locale.langdata[6]+score.text;
		// Compares against the stored best for "Mode3" and saves the new score only when it is
		// strictly greater.
		if(int.Parse(score.text) > int.Parse(datasheet.LoadScore("Mode3")))
		{
			endhighscore.enabled = true;
			endbestscore.text = locale.langdata[7]+score.text;
			datasheet.SaveMyPrefs("Highscore", "Mode3");
			datasheet.SaveScore("Mode3",score.text);
		}
		else
		{
			endhighscore.enabled = false;
			endbestscore.text = locale.langdata[7]+datasheet.LoadScore("Mode3");
		}
		// XP is stored rounded, so fractional XP from multipliers such as 1.5 is rounded each time
		// it is saved.
		datasheet.SaveMyXP(Mathf.RoundToInt(xppoints).ToString());
		endcanv.enabled = true;
		StartCoroutine("MenuShow");
	}
	
	/// <summary>
	/// The callback runs only if the rewarded video is ready and shown; otherwise nothing happens
	/// and the results panel stays.
	/// </summary>
	public void Plus10Ads()
	{
		var options = new ShowOptions {resultCallback = Plus10Result};
			if (Advertisement.IsReady("rewardedVideo"))
				Advertisement.Show("rewardedVideo", options);
	}
	void Plus10Result(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			// A continue always sets the timer to 10 seconds, not to 10 added to the remaining
			// time, then undoes the freeze made in Update.
			counter = 10f;
			timer.text = (Math.Round(counter,1)).ToString();
			StartCoroutine("MenuHide");
			Time.timeScale = lasttime;
			levelend = false;
			break;
		case ShowResult.Skipped:
			break;
		case ShowResult.Failed:
			break;
		}
	}
	
	public void Plus10XP()
	{
		// A continue costs 50 XP and is refused below that, so the saved total never goes negative
		// here.
		if (xppoints >= 50)
		{
			xppoints -= 50;
			datasheet.SaveMyXP(Mathf.RoundToInt(xppoints).ToString());
			counter = 10f;
			StartCoroutine("MenuHide");
			Time.timeScale = lasttime;
			levelend = false;
		}
	}
	
	public void DoubleXP()
	{
		var options = new ShowOptions {resultCallback = DoubleResult};
			if (Advertisement.IsReady("rewardedVideo"))
				Advertisement.Show("rewardedVideo", options);
	}
	void DoubleResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			// Adds this run's earned XP a second time and then zeroes gamexp, so a second finished
			// video adds nothing.
			xppoints = xppoints + gamexp;
			datasheet.SaveMyXP(Mathf.RoundToInt(xppoints).ToString());
			gamexp = 0;
			endxp.text = locale.langdata[5]+Mathf.RoundToInt(xppoints);
			break;
		case ShowResult.Skipped:
			break;
		case ShowResult.Failed:
			break;
		}
	}

	public void RestartLevel()
	{
		datasheet.SaveMyXP(Mathf.RoundToInt(xppoints).ToString());
		// Time.timeScale is global and survives scene loads, so it must be reset from the
		// end-of-level freeze or a booster speed.
		Time.timeScale = 1;
		SceneManager.LoadScene("Scene2");
	}

	public void MainMenu()
	{
		datasheet.SaveMyXP(Mathf.RoundToInt(xppoints).ToString());
		Time.timeScale = 1;
		GameObject.Find("AudioTheme(Clone)").GetComponent<AudioSource>().pitch = Time.timeScale;
		// Random.Range(0,2) returns 0 or 1, so an interstitial is attempted on about half of the
		// exits.
		if (UnityEngine.Random.Range(0,2) == 0)
		{
			if(!Advertisement.isInitialized)
				Advertisement.Initialize("YOUR_GAME_ID");
			if(Advertisement.IsReady("video"))
				Advertisement.Show("video");
		}
		
		SceneManager.LoadScene("MainScene");
	}

	/// <summary>
	/// Moves the panel 40 units per frame toward the origin: ten full steps cover 400 units, and
	/// the eleventh is cut to 26 to reach 426. It is frame-based, so it still runs while time scale
	/// is 0.
	/// </summary>
	IEnumerator MenuShow()
	{
		float distance = 0f;
		if(ingameui.soundson)
			aleft.Play();
		while (true)
		{
			float step = 40f;
			if (distance + step >426f)
			{
				step = 426f - distance;
				endlist.transform.localPosition = Vector3.MoveTowards(endlist.transform.localPosition, new Vector3(0, 0, 0), step);
				break;
			}
			distance += step;
			endlist.transform.localPosition = Vector3.MoveTowards(endlist.transform.localPosition, new Vector3(0, 0, 0), step);
			
			yield return null;
		}
	}

	/// <summary>
	/// Does the reverse slide back to y 426, disabling the results canvas only on the final step.
	/// </summary>
	IEnumerator MenuHide()
	{
		float distance = 0f;
		if(ingameui.soundson)
			aright.Play();
		while (true)
		{
			float step = 40f;
			if (distance + step >426f)
			{
				step = 426f - distance;
				endlist.transform.localPosition = Vector3.MoveTowards(endlist.transform.localPosition, new Vector3(0, 426, 0), step);
				endcanv.enabled = false;
				break;
			}
			distance += step;
			endlist.transform.localPosition = Vector3.MoveTowards(endlist.transform.localPosition, new Vector3(0, 426, 0), step);
			
			yield return null;
		}
	}

	IEnumerator Booster()
	{
		// Random.Range(0,12) yields 0 to 11, one for each case. Each case shows its title, waits
		// while boost holds, then resets what it changed to fixed values.
		switch (UnityEngine.Random.Range(0,12))
		{
		case 0:
			booster.text = locale.langdata[8]+level+". "+locale.langdata[9];
			StartCoroutine("ShowBooster");
			Time.timeScale = 2;
			audioSources = FindObjectsOfType<AudioSource>();
			foreach (AudioSource audioSource in audioSources)
			{
				audioSource.pitch = Time.timeScale;
			}
			while (boost)
			{
				yield return null;
			}
			Time.timeScale = 1;
			foreach (AudioSource audioSource in audioSources)
			{
				audioSource.pitch = Time.timeScale;
			}
			audioSources = null;
			break;
		case 1:
			booster.text = locale.langdata[8]+level+". "+locale.langdata[10];
			StartCoroutine("ShowBooster");
			Time.timeScale = 0.5f;
			audioSources = FindObjectsOfType<AudioSource>();
			foreach (AudioSource audioSource in audioSources)
			{
				audioSource.pitch = Time.timeScale;
			}
			while (boost)
			{
				yield return null;
			}
			Time.timeScale = 1;
			foreach (AudioSource audioSource in audioSources)
			{
				audioSource.pitch = Time.timeScale;
			}
			audioSources = null;
			break;
		case 2:
			booster.text = locale.langdata[8]+level+". "+locale.langdata[11];
			StartCoroutine("ShowBooster");
			gameObject.GetComponent<Mirror>().stop = false;
			gameObject.GetComponent<Mirror>().stoprender = false;
			gameObject.GetComponent<Mirror>().enabled = true;
			while (boost)
			{
				yield return null;
			}
			gameObject.GetComponent<Mirror>().stop = true;
			break;
		case 3:
			booster.text = locale.langdata[8]+level+". "+locale.langdata[12];
			StartCoroutine("ShowBooster");
			while (boost)
			{
				if(helper)
				{
					if ((int.Parse(points1.text) >= int.Parse(points2.text))&&
						(int.Parse(points1.text) >= int.Parse(points3.text)))
					{
						cube1.GetComponent<Renderer>().material = greenmat;
					}
					else if ((int.Parse(points2.text) >= int.Parse(points1.text))&&
							(int.Parse(points2.text) >= int.Parse(points3.text)))
					{
						cube2.GetComponent<Renderer>().material = greenmat;
					}
					else
					{
						cube3.GetComponent<Renderer>().material = greenmat;
					}
					helper = false;
				}
				yield return null;
			}
			break;
		case 4:
			booster.text = locale.langdata[8]+level+". "+locale.langdata[13];
			StartCoroutine("ShowBooster");
			Vector3 originalCamPos = Camera.main.transform.position;
			while (boost)
			{
				float percentComplete = 0.2f;
				// percentComplete is fixed at 0.2, so the clamp gives 0 and damper is always 1:
				// each frame the camera is offset up to ±4 units on x and y.
				float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
				float x = UnityEngine.Random.value * 2.0f - 1.0f;
				float y = UnityEngine.Random.value * 2.0f - 1.0f;
				x *= 4.0f * damper;
				y *= 4.0f * damper;
				Camera.main.transform.position = new Vector3(originalCamPos.x+x,originalCamPos.y+y,originalCamPos.z);
				yield return null;
			}
			Camera.main.transform.position = originalCamPos;
			break;
		case 5:
			booster.text = locale.langdata[8]+level+". "+locale.langdata[14];
			StartCoroutine("ShowBooster");
			Camera.main.transform.rotation = new Quaternion(0, 0, 180, 0);
			Camera.main.transform.position = new Vector3(0, -10, -602);
			while (boost)
			{
				yield return null;
			}
			Camera.main.transform.rotation = new Quaternion(0, 0, 0, 0);
			Camera.main.transform.position = new Vector3(0, 0, -602);
			break;
		case 6:
			booster.text = locale.langdata[8]+level+". "+locale.langdata[15];
			StartCoroutine("ShowBooster");
			points1.color = new Color(0.1f, 0.1f, 0.1f, 0.5f);
			points2.color = new Color(0.1f, 0.1f, 0.1f, 0.5f);
			points3.color = new Color(0.1f, 0.1f, 0.1f, 0.5f);
			while (boost)
			{
				yield return null;
			}
			points1.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			points2.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			points3.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			break;
		case 7:
			booster.text = locale.langdata[8]+level+". "+locale.langdata[16];
			StartCoroutine("ShowBooster");
			lights = FindObjectsOfType<Light>();
			foreach (Light onelight in lights)
			{
				onelight.intensity = 0.5f;
			}
			hex1.transform.localScale = new Vector3(5,5,5);
			hex2.transform.localScale = new Vector3(5,5,5);
			hex3.transform.localScale = new Vector3(5,5,5);
			while (boost)
			{
				yield return null;
			}
			foreach (Light onelight in lights)
			{
				onelight.intensity = 1.1f;
			}
			hex1.transform.localScale = new Vector3(10,10,10);
			hex2.transform.localScale = new Vector3(10,10,10);
			hex3.transform.localScale = new Vector3(10,10,10);
			lights = null;
			break;
		case 8:
			booster.text = locale.langdata[8]+level+". "+locale.langdata[17];
			StartCoroutine("ShowBooster");
			while (boost)
			{
				Camera.main.transform.Rotate(new Vector3(0,0,1), 10*Time.deltaTime);
				yield return null;
			}
			Camera.main.transform.rotation = new Quaternion(0, 0, 0, 0);
			break;
		case 9:
			booster.text = locale.langdata[8]+level+". "+locale.langdata[18];
			StartCoroutine("ShowBooster");
			while (boost)
			{
				yield return null;
			}
			break;
		case 10:
			booster.text = locale.langdata[8]+level+". "+locale.langdata[19];
			StartCoroutine("ShowBooster");
			while (boost)
			{
				counter = counter + 0.1f;
				// WaitForSeconds follows scaled time, so this adds about 1.1 seconds per second
				// while Update removes 1, for a net gain of about 0.1 second per second.
				yield return new WaitForSeconds(0.091f);
			}
			break;
		case 11:
			booster.text = locale.langdata[8]+level+". "+locale.langdata[20];
			StartCoroutine("ShowBooster");
			int tempmin = minpoints;
			// With the exclusive maximum, Range(maxpoints-1, maxpoints) always deals maxpoints-1,
			// so all three numbers tie and any pick wins. Only the numbers dealt here are forced,
			// since each re-deal during the booster also uses this minpoints.
			minpoints = maxpoints-1;
			points1.text = UnityEngine.Random.Range(minpoints, maxpoints).ToString();
			points2.text = UnityEngine.Random.Range(minpoints, maxpoints).ToString();
			points3.text = UnityEngine.Random.Range(minpoints, maxpoints).ToString();
			while (boost)
			{
				yield return null;
			}
			minpoints = tempmin;
			break;
		}
		booster.enabled = false;
	}

	/// <summary>
	/// Grows the title from scale 0.1 by 0.05 every 0.02 seconds of scaled time until it reaches
	/// 0.5, holds it for one second, then hides it.
	/// </summary>
	IEnumerator ShowBooster()
	{
		booster.transform.localScale = new Vector3(0.1f,0.1f,0.1f);
		booster.enabled = true;
		while (true)
		{
			if(booster.transform.localScale.x >= 0.5f)
			{
				yield return new WaitForSeconds(1.0f);	
				booster.enabled = false;
				break;
			}
			booster.transform.localScale = new Vector3(booster.transform.localScale.x+0.05f,booster.transform.localScale.y+0.05f,booster.transform.localScale.z+0.05f);
			yield return new WaitForSeconds(0.02f);
		}
		yield return null;
	}

	IEnumerator NextStage()
	{
		// Clearing boost first ends the running booster's loop, so its effects are undone before
		// the 180-degree flip.
		boost = false;
		if(ingameui.soundson)
				aair.Play();
		float currentAngle = 0f;
		bool direct = false;
		// Random.Range(0,2) picks about evenly between flipping around the right axis and flipping
		// around the up axis.
		if(UnityEngine.Random.Range(0,2) == 1)
			direct = true;
		Color targetcolor = new Color(UnityEngine.Random.Range(0.01f,1.0f),(UnityEngine.Random.Range(0.01f,1.0f)),(UnityEngine.Random.Range(0.01f,1.0f)),0.3f);
		while (true)
		{
			// At 5 degrees per frame, the flip takes 36 frames. Only after it finishes are boost
			// and the next booster started, so no booster is active during the flip.
			float step = 5f;
			if (currentAngle + step > 180f)
			{
				step = 180f - currentAngle;
				if(direct)
					cifres.transform.Rotate(Vector3.right,step);
				else
					cifres.transform.Rotate(Vector3.up,step);
				boost = true;
				StartCoroutine("Booster");
				break;
			}
			currentAngle += step;
			if(direct)
				cifres.transform.Rotate(Vector3.right,step);
			else
				cifres.transform.Rotate(Vector3.up,step);
			// The lerp factor follows PingPong of time between 0 and 1, so the sun's tint moves
			// toward the random target color by a varying amount each frame.
			sun.GetComponent<Renderer>().material.SetColor("_TintColor", Color.Lerp(sun.GetComponent<Renderer>().material.GetColor("_TintColor"), targetcolor, Mathf.PingPong(Time.time, 1)));
			yield return null;
		}
	}

}

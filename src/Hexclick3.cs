/*
 * Runs the same timed countdown of points, and on MouseDown freezes it and passes this object's
 * name and the shown number to the Mode4_100 component on "Main Camera", setting its stop flag.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Hexclick3 : MonoBehaviour
{
    public Text points;
    public float regress;
    public int koeff = 1;
	public bool stop;
	void Start ()
	{
		StartCoroutine(PointsDown());
	} 

	public void ReStart()
	{
		StopAllCoroutines();
		StartCoroutine(PointsDown());
	}

	public void MouseDown()
	{
		stop = true;
        GameObject.Find("Main Camera").GetComponent<Mode4_100>().hexname = gameObject.name;
        GameObject.Find("Main Camera").GetComponent<Mode4_100>().clickedpoints = int.Parse(points.text);
        GameObject.Find("Main Camera").GetComponent<Mode4_100>().stop = true;
	}

    IEnumerator PointsDown()
    {
        while (!stop)
        {
            if (points.text != "0")
            {
                // int.Parse needs points.text to hold an integer; decrementing stops once the text
                // reads "0", and WaitForSeconds uses scaled time, so a timeScale of 0 freezes the
                // count.
                points.text = (int.Parse(points.text) - 1).ToString();
                yield return new WaitForSeconds(0.2f/koeff + regress);
            }
            else
                yield return new WaitForSeconds(0.2f);
        }
    }
}

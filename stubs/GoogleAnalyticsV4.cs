// Stand-in for the Google Analytics plug-in's component: it prints what would be sent.
using System;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public void StartSession() { Console.WriteLine("Analytics: session started"); }
    public void LogScreen(string title) { Console.WriteLine("Analytics: screen " + title); }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main menu strings in English and Russian, chosen in Awake from PlayerPrefs "Lang" ("RU" or
/// else English). langdata indices: 0 = music on, 1 = music off, 2 = sound on, 3 = sound off,
/// 4 = XP label, 5 = XP multiplier, 6 = points multiplier, 7 = price, 8 = fully bought upgrade
/// (the same in both languages, since the cost label is compared with it).
/// </summary>
public class Translate1 : MonoBehaviour
{
    public string[] langdata;
    public Text sounds;
    public Text music;

    private string[] en = { "Music on", "Music off", "Sound on", "Sound off", "XP", "XP ", "Points ", "Price: ", "MAX" };
    private string[] ru = { "Музыка вкл", "Музыка выкл", "Звук вкл", "Звук выкл", "Опыт", "Опыт ", "Очки ", "Цена: ", "MAX" };

    void Awake()
    {
        if (PlayerPrefs.GetString("Lang") == "RU")
            RuLang();
        else
            EnLang();
    }

    public void RuLang()
    {
        langdata = ru;
    }

    public void EnLang()
    {
        langdata = en;
    }
}

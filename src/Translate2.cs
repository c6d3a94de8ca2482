using UnityEngine;

/// <summary>
/// Round strings in English and Russian, chosen in Awake from PlayerPrefs "Lang" ("RU" or else
/// English). langdata indices: 0 = music on, 1 = music off, 2 = sound on, 3 = sound off, 4 = combo,
/// 5 = XP, 6 = score, 7 = best score, 8 = stage, 9 to 20 = the twists in Booster's order.
/// </summary>
public class Translate2 : MonoBehaviour
{
    public string[] langdata;

    private string[] en = { "Music on", "Music off", "Sound on", "Sound off", "Combo x", "XP: ", "Score: ", "Best: ", "Stage ",
        "Double speed", "Half speed", "Mirror", "Hint", "Shake", "Upside down", "Faded numbers", "Darkness", "Spinning view",
        "No twist", "Time bonus", "Equal numbers" };
    private string[] ru = { "Музыка вкл", "Музыка выкл", "Звук вкл", "Звук выкл", "Комбо x", "Опыт: ", "Очки: ", "Рекорд: ", "Этап ",
        "Двойная скорость", "Половина скорости", "Зеркало", "Подсказка", "Тряска", "Вверх ногами", "Бледные цифры", "Темнота", "Вращение",
        "Без сюрпризов", "Бонус времени", "Равные числа" };

    void Awake()
    {
        if (PlayerPrefs.GetString("Lang") == "RU")
            langdata = ru;
        else
            langdata = en;
    }
}

/*
 * Each time it is enabled, shows the best score stored under BestKey.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModeButtonInit : MonoBehaviour
{
    public string BestKey;
    public Text bestText;

    private void OnEnable()
    {
        bestText.text = PlayerPrefs.GetInt(BestKey).ToString();
    }
}

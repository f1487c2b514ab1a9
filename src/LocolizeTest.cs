/*
 * SetLanguage stores an index into languages and hands that language name to the localization
 * service, which relabels its registered texts.
 */
using UnityEngine;
using Localization;

public class LocolizeTest : MonoBehaviour
{
    public int langNum;
    public string[] languages;

    public void CheckLocalization()
    {
        LocalizationService.Instance.Localization = languages[langNum];
    }

    public void SetLanguage(int num)
    {
        langNum = num;
        CheckLocalization();
    }
}

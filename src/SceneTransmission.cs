/*
 * Runs the splash scene: it turns vsync off, targets 60 frames per second, resets a rate status of
 * 1 to 0 and loads the "game" scene after four seconds. Two buttons together toggle the admin
 * flag.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneTransmission : MonoBehaviour {
    
    private int _pressCount;

    public GameObject adminIndicator;

    void Awake()
    {
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;
    }

    void Start() {
        if(SaveLoadManager.getRateStatus() == 1) { // user has been sent to rate page
            SaveLoadManager.setRateStatus(0);
        }
        StartCoroutine(LoadScene());
    }
    
    private static IEnumerator LoadScene() {
        yield return new WaitForSeconds(4f);
        SceneManager.LoadScene("game");
    }
    
    public void OnThreeTapButton() {
        _pressCount++;
    }

    /// <summary>
    /// Toggles only after at least four three-tap presses, otherwise the count resets; the count is
    /// not cleared after a toggle, so further one-taps keep toggling.
    /// </summary>
    public void OnOneTapButton() {
        if(_pressCount < 4) {
            _pressCount = 0;
            return;
        }
        
        SaveLoadManager.setAdminRights(SaveLoadManager.isAdmin() ? 12 : 55);
        adminIndicator.SetActive(true);
        // White after switching admin on, red after switching it off.
        adminIndicator.GetComponent<SpriteRenderer>().color = SaveLoadManager.isAdmin() ? Color.white : Color.red;
    }
}

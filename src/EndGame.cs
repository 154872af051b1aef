using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndGame : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(GoBackToMenu());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

  /// <summary>
  /// Returns to the menu after 5 s of scaled time, so it stalls if Time.timeScale is 0.
  /// </summary>
  private IEnumerator GoBackToMenu()
    {
        yield return new WaitForSeconds(5f);
        // The scene name must match an entry in the build settings.
        SceneManager.LoadScene("MainMenu");
    }   
}

// Stand-in for bl_SceneLoader (the loading-screen asset): LoadLevel and LoadLevelUltiDone load the
// scene by name through SceneManager.LoadScene, at the end of the frame. No loading screen is shown.
using UnityEngine;
using UnityEngine.SceneManagement;

public class bl_SceneLoader : MonoBehaviour
{
    public void LoadLevel(string level)
    {
        SceneManager.LoadScene(level);
    }

    /// <summary>
    /// The scene Gamemanager's data is loaded in. isLoadFromCloud is accepted from the caller and
    /// changes nothing here: the scene decides where its data comes from.
    /// </summary>
    public void LoadLevelUltiDone(string level, bool isLoadFromCloud = true)
    {
        SceneManager.LoadScene(level);
    }
}

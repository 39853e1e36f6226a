/*
 * Moves between scenes by build index, optionally through an animator fade, and records in
 * GameMaster whether the move is a reload. With a transition it only fires an animator trigger,
 * and the scene changes when OnFadeComplete runs with the index stored beforehand. Start must have
 * fetched the animator before any transition.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelChanger : MonoBehaviour
{
    private Animator levelChangerAnimator;
    private int levelIndexToFade;

    void Start()
    {
        levelChangerAnimator = GetComponent<Animator>();
    }

    public void FadeToNextLevel(bool transition = true)
    {
        GameMaster.hasThePlayerRestartedCurrentLevel = false;
        FadeToLevel(SceneManager.GetActiveScene().buildIndex + 1, transition);
    }

    public void ReloadLevel(bool transition = false)
    {
        GameMaster.hasThePlayerRestartedCurrentLevel = true;
        FadeToLevel(SceneManager.GetActiveScene().buildIndex, transition);
    }

    public void FadeToLevel(int levelIndex, bool transition)
    {
        levelIndexToFade = levelIndex;

        if (transition)
        {
            levelChangerAnimator.SetTrigger("FadeOut");
        }
        else
        {
            OnFadeComplete();
        }
    }

    /// <summary>
    /// Any index past GameMaster.lastLevelIndex quits instead: FadeToNextLevel from scene 10 asks
    /// for 11 and exits, as does Ending.
    /// </summary>
    public void OnFadeComplete()
    {
        if (levelIndexToFade <= GameMaster.lastLevelIndex)
        {
            SceneManager.LoadScene(levelIndexToFade);
        }
        else
        {
            Application.Quit();
        }
    }

    public void Ending()
    {
        levelIndexToFade = GameMaster.lastLevelIndex + 1;
        levelChangerAnimator.SetTrigger("Ending");
    }
}

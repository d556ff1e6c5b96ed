/*
 * Shows a run-count board for one second, then hides it and asks GameManager to update the innings
 * status. showFilpBoard picks and shows the board and starts completeAnimation, which waits. Pause
 * and resume freeze the current board's Animator and carry over a completion that fell due while
 * paused.
 */
using UnityEngine;
using System.Collections;

public class Flipboards : MonoBehaviour {

    public GameObject[] flipBoards;
    private int currentFlipboard;

    private bool canEnableResume;
    private bool canResumeFlipboard;
    private bool isFlipboardPaused;
    void Start () {
	}
	

    public void showFilpBoard(int runs)
    {
        int index = 0;
        // Runs 1, 2, 3, 4, 6, 7, 8 and 9 map to board indices 0 to 7, and any other value keeps
        // index 0, so flipBoards needs at least eight entries.
        switch (runs)
        {
            case 0:  break;
            case 1: // single
                index = 0;
                break;
            case 2: // double
                index = 1;
                break;
            case 3: // triple
                index = 2;
                break;
            case 4: // four
                index = 3;
                break;
            case 6: // six
                index = 4;
                break;
            case 7: // six + 1
                index = 5;
                break;
            case 8: // six + 2
                index = 6;
                break;
            case 9: // six + 3
                index = 7;
                break;
                

        }
        currentFlipboard = index;
        // Zero runs shows nothing and completes at once.
        if (runs == 0)
        {
            onAnimationCompleted();
        }
        else
        {

            gameObject.SetActive(true);
            isFlipboardPaused = false;
            this.enabled = true;
            flipBoards[index].SetActive(true);
            StartCoroutine(completeAnimation());
        }
    }

    IEnumerator completeAnimation()
    {
        // The wait uses scaled time; deactivating this GameObject before it ends stops the
        // coroutine, so it reports no completion.
        yield return new WaitForSeconds(1.0f);
        canResumeFlipboard = true;
        // If paused, canResumeFlipboard holds the completion for resumeFlipBoard.
        if (!isFlipboardPaused)
        {
            onAnimationCompleted();
            canResumeFlipboard = false;
        }
        
    }
    public void onAnimationCompleted()
    {
        for (int i = 0; i < flipBoards.Length; i++)
        {
            flipBoards[i].SetActive(false);

        }
        gameObject.SetActive(false);
        GameManager.getInstance().updateInningStatus();
    }
    public void hideAllFlipboards()
    {
        gameObject.SetActive(false);
        for (int i = 0; i < flipBoards.Length; i++)
        {
            flipBoards[i].SetActive(false);
            // Animators are switched back on so that a board hidden while paused animates again
            // next time.
            flipBoards[i].GetComponent<Animator>().enabled = true;
        }
    }
    public void pauseFlipBoard()
    {
        // Only the board chosen by the last showFilpBoard is frozen.
        flipBoards[currentFlipboard].GetComponent<Animator>().enabled = false;
        canEnableResume = this.enabled;
        this.enabled = false;

        isFlipboardPaused = true;
    }
    public void resumeFlipBoard()
    {
        flipBoards[currentFlipboard].GetComponent<Animator>().enabled = true;
        this.enabled = canEnableResume;

        if (canResumeFlipboard)
        {
            onAnimationCompleted();
            canResumeFlipboard = false;
        }

        isFlipboardPaused = false;
    }
}

using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Interface
{
    // The base of every game: the app that runs a game learns its result through GameEnded.
    public class MainGameScript : MonoBehaviour
    {
        public enum ERR { Bad, Good }

        public enum END_GAME_STATUS { SUCCEED, FAIL }

        public bool gameIsDead;

        public event UnityAction<int> GameEnded;

        // Ends the game once: 0 when it is lost, 1 when it is won.
        public void die(int status)
        {
            if (gameIsDead)
                return;

            gameIsDead = true;
            Debug.Log("Game ended: " + status);
            if (GameEnded != null)
                GameEnded(status);
        }
    }
}

// Stand-in for the UI pack's scene transition (Ricimi.Transition): the fade needs a renderer, so it only loads the scene.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Ricimi
{
    public static class Transition
    {
        public static void LoadLevel(string level, float duration, Color fadeColor)
        {
            SceneManager.LoadScene(level);
        }
    }
}

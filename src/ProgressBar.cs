using UnityEngine;
using UnityEngine.UI;

namespace Butterfly
{
    /// <summary>
    /// Shows the current exercise out of the level's exercises as the fill of its Image.
    /// </summary>
    public class ProgressBar : MonoBehaviour
    {
        public void setupBar(int current, int max)
        {
            GetComponent<Image>().fillAmount = (float)current / max;
        }
    }
}

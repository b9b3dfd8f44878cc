// Stand-in for SuperScrollView's list item with a text and a number (ListItem7).
using UnityEngine;
using UnityEngine.UI;

namespace SuperScrollView
{
    public partial class ListItem7 : MonoBehaviour
    {
        public Text mText;
        public int Value;

        public void Init() { }
    }
}

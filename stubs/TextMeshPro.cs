// Stands in for TextMesh Pro (text labels): a small working replacement written from the game's calls.
// A label keeps its text, sorting order and colour; nothing is drawn.
using UnityEngine;

namespace TMPro {

  public class TextMeshPro : MonoBehaviour {

    public string text;
    public int sortingOrder;
    public Color color = Color.white;
  }
}

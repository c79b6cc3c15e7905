// Stands in for NGUI's UIAtlas: the sprite sheet a UISprite draws from. The game reads only its
// name (Object.name), so nothing of the sheet is held.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}

/*
 * Holds a list of sprites set in the Inspector, with no behavior of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteAtlasManager : MonoBehaviour {

    public List<Sprite> Atlas = new List<Sprite>();
}

// A stand-in for NGUI's label: the type alone, as the game's scripts name it and call nothing on it.
using UnityEngine;

public class UILabel : MonoBehaviour
{
}

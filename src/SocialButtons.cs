/*
 * Declares an empty component, so attaching it adds no behavior.
 */
using UnityEngine;

public class SocialButtons : MonoBehaviour {		
}

/*
 * Declares an empty MonoBehaviour named FPSCounter with no fields or methods.
 */
using UnityEngine;
using Dalrovik.Guts.PTree;

public class FPSCounter : MonoBehaviour
{

}

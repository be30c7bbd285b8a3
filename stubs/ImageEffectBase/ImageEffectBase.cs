// Stand-in for the Standard Assets ImageEffectBase class: a component that can be enabled and disabled, drawing nothing.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour {}

using UnityEngine;

/// <summary>
/// Marks a background layer; AutomaticScreenshot removes these before taking its pictures.
/// </summary>
public class BackgroundParallax : MonoBehaviour
{
}

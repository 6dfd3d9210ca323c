using UnityEngine;

// The film's share part: FilmManager holds it, no member of it is called.
public class FilmShare : MonoBehaviour
{
}

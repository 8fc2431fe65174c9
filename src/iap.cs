using UnityEngine;

public class iap : MonoBehaviour
{
}

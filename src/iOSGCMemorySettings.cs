/*
 * On Start, passes a serialized divisor, default 16, to ConfigureLibGC, whose body is empty.
 */
using UnityEngine;

public class iOSGCMemorySettings : MonoBehaviour
{
    [SerializeField]
    private int divisor = 16;

    public static void ConfigureLibGC( int divisor )
    {
    }

    void Start()
    {
        ConfigureLibGC( this.divisor );
    }
}

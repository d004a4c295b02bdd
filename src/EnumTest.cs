/*
 * Unity component holding one enum field, editable in the Inspector.
 */
using UnityEngine;

public class EnumTest : MonoBehaviour {

    public enum ET{
        A = 0,
        B = 1,
        /// <summary>
        /// Declared before C, so listing order differs from numeric order.
        /// </summary>
        D = 3,
        C = 2
    }
    public ET et;

}

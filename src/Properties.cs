using UnityEngine;

// helper class with just some static variable for convenience
public class Properties {
 /// <summary>
 /// Shared codes 4–8 for sandbag pieces. They are static fields, not constants, so any code can
 /// change them.
 /// </summary>
 public static int SANDBAG_HORIZONTAL = 4;
    public static int SANDBAG_VERTICAL= 5;   
    public static int SANDBAG_CORNER= 6;
    public static int SANDBAG_T= 7;
    public static int SANDBAG_PLUS= 8;
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Faces and names that hired truckers are drawn from. Running jobs (JobFunctions) are parented
/// under this object.
/// </summary>
public class TruckerDatabase : MonoBehaviour
{
    #region singleton
    public static TruckerDatabase instance;
    void Awake()
    {
        Init();
    }
    public void Init()
    {
        if (instance != null)
            return;
        instance = this;
    }
    #endregion

    public List<Sprite> maleTruckerFaces = new List<Sprite>();
    public List<Sprite> femaleTruckerFaces = new List<Sprite>();
    public List<string> maleNames = new List<string> { "Bill", "Jack", "Hank", "Earl", "Dwayne", "Rick", "Buck", "Walt" };
    public List<string> femaleNames = new List<string> { "Peggy", "Dolly", "Rose", "Jolene", "Linda", "Sue", "Tammy", "Wanda" };
    public List<string> lastNames = new List<string> { "Miller", "Walker", "Tucker", "Jones", "Carter", "Brooks", "Hayes", "Cole" };

    /// <summary>
    /// The face at index for the given sex, or null when there is none.
    /// </summary>
    public Sprite Face(bool male, int index)
    {
        List<Sprite> faces = male ? maleTruckerFaces : femaleTruckerFaces;
        return index >= 0 && index < faces.Count ? faces[index] : null;
    }
}

/*
 * Serializable level counter for one improvement whose id is fixed at construction; AddLevel
 * increments and returns the new level, and ResetLevel sets it back to zero.
 */
using UnityEngine;

[System.Serializable]
public class ImprovementData
{
    private readonly int    id = 0;
    private int             level = 0;

    public ImprovementData()
    {

    }

    public ImprovementData(int id)
    {
        this.id             = id;
        this.level          = 0;
    }
    
    public int Id { get { return id; } }
    public int Level { get { return level; } }

    public int AddLevel()
    {
        return ++level;
    }

    public void ResetLevel()
    {
        level = 0;
    }
}

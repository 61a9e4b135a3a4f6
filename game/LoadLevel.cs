/*
 * On its first Update, calls Application.LoadLevel with the level named in loadLevel, then removes
 * this component.
 */
using System;
using UnityEngine;

[Serializable]
public class LoadLevel : MonoBehaviour
{
    private bool load;
    public string loadLevel;

    public virtual void Update()
    {
        if (!load)
        {
            // The flag is set before the load call so the level is requested only once.
            load = true;
            Application.LoadLevel(loadLevel);
        }

        // Destroy(this) removes only this component, not its GameObject.
        Destroy(this);
    }

    public virtual void Main()
    {
    }

}

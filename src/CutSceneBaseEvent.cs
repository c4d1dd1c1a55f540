/*
 * Defines an overridable hook for cut-scene events, which receive a context that carries the
 * current frame and the controller running the scene.
 */
using System;
using UnityEngine;

[System.Serializable]
public class  CutSceneBaseEvent :MonoBehaviour {

	public virtual void HandleEvent(CutSceneContext context)
	{

	}
}
public class CutSceneContext
{
    public OtomeCutSceneController controller;
    public int frame;
    public CutSceneContext(int frame, OtomeCutSceneController controller)
    {
        this.frame = frame;
        this.controller = controller;
    }
	public CutSceneContext()
	{
		
	}

}

/*
 * Builds colliders that cover a character's skinned meshes. The single-collider methods join the
 * world-space bounds of every SkinnedMeshRenderer under the object into one box or capsule on the
 * object itself. The plural methods put one collider on each renderer's own GameObject.
 * AddMeshCollider merges all skinned meshes into one collider mesh. Each method first passes its
 * input to GlobalFunc.CheckField and returns null when that check fails.
 */
using UnityEngine;

public class OtomeCharactorUtils
{
	public static BoxCollider AddBoxCollider( GameObject characGo , bool reuse = true )
	{
		if( !GlobalFunc.CheckField("AddCharacBoxCollider_l1" , characGo) ) {
			return null;
		}
		
		SkinnedMeshRenderer [] SkinMeshRenders = characGo.GetComponentsInChildren<SkinnedMeshRenderer>(); 
		if( GlobalFunc.CheckField("AddCharacBoxCollider_l2" , SkinMeshRenders) ) {

			// Seeding min and max from element 0 requires at least one renderer; the loop then
			// widens them to the union of all renderer bounds.
			Vector3 minV = SkinMeshRenders[0].bounds.min;
			Vector3 maxV = SkinMeshRenders[0].bounds.max;

			Bounds bounds = new Bounds();
			foreach ( SkinnedMeshRenderer render in SkinMeshRenders ) {
				minV = Vector3.Min( minV , render.bounds.min );
				maxV = Vector3.Max( maxV , render.bounds.max );
			}
			bounds.SetMinMax( minV , maxV );
			
			BoxCollider box = null;
			if ( reuse )
				box = characGo.GetComponent<BoxCollider>();
			if ( box == null )
				box = characGo.AddComponent<BoxCollider>();

			// The size comes from world-space bounds and is not divided by the object's scale.
			box.size = bounds.size;
			// The centre sits half the height above the object's origin, not at the bounds centre;
			// bounds 1.6 tall give a centre of (0, 0.8, 0).
			box.center = new Vector3( 0 , bounds.size.y/2 , 0 );
			return box;
		}
		return null;
	}
	
	public static BoxCollider[] AddBoxColliders(GameObject characGo, bool reuse = true)
	{
		if ( !GlobalFunc.CheckField("AddCharacBoxCollider_l1" , characGo) ) {
			return null;
		}

		SkinnedMeshRenderer[] SkinMeshRenders = characGo.GetComponentsInChildren<SkinnedMeshRenderer>();
		if (GlobalFunc.CheckField("AddCharacBoxCollider_l2" , new object[] { SkinMeshRenders } )) {
			
			// boxs[i] belongs to SkinMeshRenders[i]. New colliders keep BoxCollider's default
			// size.
			BoxCollider[] boxs = new BoxCollider[SkinMeshRenders.Length];
			BoxCollider box = null;
			
			// Each collider is placed on the renderer's own GameObject rather than on characGo.
			for ( int i = SkinMeshRenders.Length - 1; i >= 0; i-- ) {
				box = null;
				if ( reuse ) 
					box = SkinMeshRenders[i].GetComponent<BoxCollider>();
				if ( box == null ) 
					box = SkinMeshRenders[i].gameObject.AddComponent<BoxCollider>();
				boxs[i] = box;
            }
			return boxs;
		}

		return null;
	}

	public static CapsuleCollider AddCapsuleCollider(GameObject characGo , bool reuse = true )
	{
		if( !GlobalFunc.CheckField("AddCharacCapsuleCollider_l1" , characGo) ) {
			return null;
		}
		
		SkinnedMeshRenderer [] SkinMeshRenders = characGo.GetComponentsInChildren<SkinnedMeshRenderer>(); 
		if( GlobalFunc.CheckField("AddCharacCapsuleCollider_l2" , SkinMeshRenders) ) {
			
			Vector3 minV = SkinMeshRenders[0].bounds.min;
			Vector3 maxV = SkinMeshRenders[0].bounds.max;

			Bounds bounds = new Bounds();
			foreach ( SkinnedMeshRenderer render in SkinMeshRenders ) {
				minV = Vector3.Min( minV , render.bounds.min );
				maxV = Vector3.Max( maxV , render.bounds.max );
			}
			bounds.SetMinMax( minV , maxV );
			
			CapsuleCollider capsule = null;
			if (reuse)
				capsule = characGo.GetComponent<CapsuleCollider> ();
			if ( capsule == null )
				capsule = characGo.AddComponent<CapsuleCollider>();
			
			// The radius is the larger horizontal half-extent, so extents x 0.3 and z 0.2 give a
			// radius of 0.3.
			capsule.radius = Mathf.Max( bounds.extents.x , bounds.extents.z );
			capsule.height = bounds.size.y;
			// The capsule spans the full bounds height, starting from the object's origin.
			capsule.center = new Vector3( 0f , bounds.size.y / 2f , 0f );
			return capsule;
		}		
		return null;
	}
	
	public static CapsuleCollider[] AddCapsuleColliders(GameObject characGo, bool reuse = true)
	{
		if ( !GlobalFunc.CheckField("AddCharacCapsuleCollider_l1" , characGo) ) {
			return null;
		}

		SkinnedMeshRenderer[] SkinMeshRenders = characGo.GetComponentsInChildren<SkinnedMeshRenderer>();
		if (GlobalFunc.CheckField("AddCharacCapsuleCollider_l2" , SkinMeshRenders)) {
			// capsules[i] belongs to SkinMeshRenders[i]; with reuse, an existing CapsuleCollider
			// on that object is returned unchanged.
			CapsuleCollider[] capsules = new CapsuleCollider[SkinMeshRenders.Length];
			CapsuleCollider capsule = null;
			for( int i = SkinMeshRenders.Length-1 ; i >= 0 ; i-- ) {
				capsule = null;
				if ( reuse )
					capsule = SkinMeshRenders[i].GetComponent<CapsuleCollider>();
				if ( capsule == null ) 
					capsule = SkinMeshRenders[i].gameObject.AddComponent<CapsuleCollider>();
				capsules[i] = capsule;
			}
			return capsules;
		}
		return null;
	}
	
	public static MeshCollider AddMeshCollider( GameObject characGo , bool addToOther = true )
	{
		if( !GlobalFunc.CheckField("AddCharacCapsuleCollider_l1" , characGo) ) {
			return null;
		}
		
		SkinnedMeshRenderer [] SkinMeshRenders = characGo.GetComponentsInChildren<SkinnedMeshRenderer>(); 
		if( GlobalFunc.CheckField("AddCharacCapsuleCollider_l2" , SkinMeshRenders) ) {
			
			CombineInstance [] combine = new CombineInstance[SkinMeshRenders.Length];
			SkinnedMeshRenderer sRenderer = null;
			for( int i = 0 ; i < SkinMeshRenders.Length ; i ++ ) {
				sRenderer = SkinMeshRenders[i];
				// Takes each renderer's mesh asset and its local-to-world matrix, so the merged
				// vertices end up in world coordinates.
				combine[i].mesh = sRenderer.sharedMesh;
				combine[i].transform = sRenderer.transform.localToWorldMatrix;
			}
			
			if ( addToOther ) {
				// With addToOther, the collider goes on a new GameObject with a reset transform,
				// so the world-space vertices are not moved again. Otherwise it goes on characGo
				// and that object's transform applies on top.
				characGo = new GameObject();	
				GlobalFunc.ResetTransform( characGo.transform );
			}
			
			Mesh skinnedMesh = new Mesh();
			skinnedMesh.CombineMeshes( combine );
			
			MeshCollider meshCollider = null;
			// A new MeshCollider is added on every call; existing ones are not reused.
			meshCollider = characGo.AddComponent<MeshCollider>(); 
			meshCollider.sharedMesh = skinnedMesh;
			return meshCollider;
		}
		return null;		
	}
	
	public static Vector3 DressWorldPos( SkinnedMeshRenderer dressRenderer )
	{	
		// Returns the centre of the renderer's world-space bounds.
		return dressRenderer.bounds.center;
	}
}

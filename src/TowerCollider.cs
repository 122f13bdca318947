/*
 * Shows and hides a tower's four side shield pieces so that touching towers at about the same
 * height have no shield wall between them. SetShield paints the whole Shield group with a material
 * chosen by the tower's model number. It then casts a short ray in each local direction against
 * the TowerRange2 layer, and hides the facing pieces of both towers when a neighbour qualifies.
 * SetShieldDestroyTower does the reverse for a tower that is going away. Both find the pieces
 * through GetShield.
 */
using UnityEngine;

public class TowerCollider : MonoBehaviour 
{

    /// <summary>
    /// Filled in Start with the first TowerBase under this object's root. SetShield and
    /// SetShieldDestroyTower look towers up through their own parameter and do not read this field.
    /// </summary>
    public TowerBase tower = null;

    /// <summary>
    /// Indexed by the last digit of a tower's model ID minus one, so it needs as many entries as
    /// the highest last digit in use.
    /// </summary>
    public Material[] PlatformMaterials;
    
    // Use this for initialization
	void Start () 
    {
        tower = transform.root.GetComponentInChildren<TowerBase>();
	}

    /// <summary>
    /// Returns five slots: 0 front, 1 back, 2 right, 3 left, and 4 the Shield parent itself. A side
    /// piece that is not found leaves its slot null. Shield must be a direct child of the root; if
    /// Find returns null, the next line throws.
    /// </summary>
    private Transform[] GetShield(Transform tower)
    {
        Transform shields = tower.root.Find("Shield");
        Transform iter = shields.GetComponentInChildren<Transform>();
        Transform[] ret= new Transform[5];

        // Foreach over a Transform visits its direct children, and only the four exact names are
        // kept.
        foreach (Transform s in iter)
        {
            if (s.name.Equals("Shield_Front"))
                ret[0] = s;
            else if (s.name.Equals("Shield_Back"))
                ret[1] = s;
            else if(s.name.Equals("Shield_Right"))
                ret[2] = s;
            else if (s.name.Equals("Shield_Left"))
                ret[3] = s;
        }

        ret[4] = shields;

        return ret;
    }

    public void SetShield(Transform tower)
    {
        Transform[] shield_list = GetShield(tower);
        TowerBase tower_tmp = tower.root.GetComponentInChildren<TowerBase>();

        // The last digit of the model ID picks the material. For example, model 203 gives 3 and
        // uses PlatformMaterials[2]. A last digit of 0 gives index -1, which throws.
        int meshIndex = tower_tmp.towerModelID % 10;
        // Every MeshRenderer under the Shield group, side pieces included, gets the same material.
        MeshRenderer[] meshR = shield_list[4].GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer sp in meshR)
        {
            sp.material = PlatformMaterials[meshIndex - 1];
        }

        // A hit counts only when the two towers differ by less than 0.2 units in y.
        float maxHeightDiff = 0.2f;
        RaycastHit hit;

        float distance_to_obj = 0.6f;

        // Rays hit only TowerRange2 colliders and stop at 0.6 units, so only directly adjoining
        // towers count.
        int layerMask = 1 << LayerMask.NameToLayer("TowerRange2");

        Transform[] adjailent_shield_list;
        // Directions use the tower's local axes. Front pairs with the neighbour's back, and right
        // pairs with its left.
        Vector3 forward = tower.TransformDirection(Vector3.forward);
        Vector3 back = tower.TransformDirection(Vector3.back);
        Vector3 left = tower.TransformDirection(Vector3.left);
        Vector3 right = tower.TransformDirection(Vector3.right);

        // A miss shows this side again. A hit that fails the height or IsDestroyTower test leaves
        // this side's shield as it was.
        if (Physics.Raycast(tower.position, forward, out hit, distance_to_obj, layerMask))
        {
            TowerBase hit_tower = hit.transform.root.GetComponentInChildren<TowerBase>();

            // A neighbour already flagged IsDestroyTower does not merge. For example, y values of
            // 1.00 and 1.15 merge, but 1.00 and 1.25 do not.
            if (Mathf.Abs(tower.position.y - hit.transform.position.y) < maxHeightDiff && !hit_tower.IsDestroyTower)
            {
                adjailent_shield_list = GetShield(hit.transform);
                adjailent_shield_list[1].gameObject.active = false;
                shield_list[0].gameObject.active = false;
            }
        }
        else
            shield_list[0].gameObject.active = true;


        if (Physics.Raycast(tower.position, back, out hit, distance_to_obj, layerMask))
        {
            TowerBase hit_tower = hit.transform.root.GetComponentInChildren<TowerBase>();

            if (Mathf.Abs(tower.position.y - hit.transform.position.y) < maxHeightDiff && !hit_tower.IsDestroyTower)
            {
                adjailent_shield_list = GetShield(hit.transform);
                adjailent_shield_list[0].gameObject.active = false;
                shield_list[1].gameObject.active = false;
            }
        }
        else
            shield_list[1].gameObject.active = true;


        if (Physics.Raycast(tower.position, right, out hit, distance_to_obj, layerMask))
        {
            TowerBase hit_tower = hit.transform.root.GetComponentInChildren<TowerBase>();

            if (Mathf.Abs(tower.position.y - hit.transform.position.y) < maxHeightDiff && !hit_tower.IsDestroyTower)
            {
                adjailent_shield_list = GetShield(hit.transform);
                adjailent_shield_list[3].gameObject.active = false;
                shield_list[2].gameObject.active = false;
            }
        }
        else
            shield_list[2].gameObject.active = true;

        if (Physics.Raycast(tower.position, left, out hit, distance_to_obj, layerMask))
        {
            TowerBase hit_tower = hit.transform.root.GetComponentInChildren<TowerBase>();

             if (Mathf.Abs(tower.position.y - hit.transform.position.y) < maxHeightDiff && !hit_tower.IsDestroyTower)
            {
                adjailent_shield_list = GetShield(hit.transform);
                adjailent_shield_list[2].gameObject.active = false;
                shield_list[3].gameObject.active = false;
            }

        }
        else
            shield_list[3].gameObject.active = true;
      
    }

    /// <summary>
    /// Called with the tower that is leaving. On each side, a neighbour at nearly equal height gets
    /// its facing shield turned back on. With no hit, this tower's own piece on that side is turned
    /// off. Unlike SetShield, the neighbour's IsDestroyTower flag is not checked.
    /// </summary>
    public void SetShieldDestroyTower(Transform tower)
    {
       
        Transform[] shield_list = GetShield(tower);
        Transform[] adjailent_shield_list;
        float maxHeightDiff = 0.2f;
        RaycastHit hit;

        float distance_to_obj = 0.6f;

        int layerMask = 1 << LayerMask.NameToLayer("TowerRange2");


        Vector3 forward = tower.TransformDirection(Vector3.forward);
        Vector3 back = tower.TransformDirection(Vector3.back);
        Vector3 left = tower.TransformDirection(Vector3.left);
        Vector3 right = tower.TransformDirection(Vector3.right);
        if (Physics.Raycast(tower.position, forward, out hit, distance_to_obj, layerMask))
        {
           if (Mathf.Abs(tower.position.y - hit.transform.position.y) < maxHeightDiff)
            {
                adjailent_shield_list = GetShield(hit.transform);
                adjailent_shield_list[1].gameObject.active = true;
            }
        }
        else
            shield_list[0].gameObject.active = false;


        if (Physics.Raycast(tower.position, back, out hit, distance_to_obj, layerMask))
        {
            if (Mathf.Abs(tower.position.y - hit.transform.position.y) < maxHeightDiff)
            {
                adjailent_shield_list = GetShield(hit.transform);
                adjailent_shield_list[0].gameObject.active = true;
            }

        }
        else
            shield_list[1].gameObject.active = false;


        if (Physics.Raycast(tower.position, right, out hit, distance_to_obj, layerMask))
        {
            if (Mathf.Abs(tower.position.y - hit.transform.position.y) < maxHeightDiff)
            {
                adjailent_shield_list = GetShield(hit.transform);
                adjailent_shield_list[3].gameObject.active = true;
            }
            
        }
        shield_list[2].gameObject.active = false;
        
        if (Physics.Raycast(tower.position, left, out hit, distance_to_obj, layerMask))
        {
            if (Mathf.Abs(tower.position.y - hit.transform.position.y) < maxHeightDiff)
            {
                adjailent_shield_list = GetShield(hit.transform);
                adjailent_shield_list[2].gameObject.active = true;
            }

        }
        else
            shield_list[3].gameObject.active = false;


    }
}

/*
 * An object pool keyed by group name: each child of this object is a group whose first child is a
 * template and whose other children are ready instances. Pop hands out the first inactive instance
 * and clones the template when none is free. Return deactivates an instance and marks it free
 * again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MonoPull : MonoBehaviour
{
    public static MonoPull Instance;
    class PullNode
    {
        public GameObject obj;
        public bool active;
    }

    private Dictionary<string, List<PullNode>> hash;
    private Dictionary<string, GameObject> templates;

    public void Init()
    {
        Instance = this;

        hash = new Dictionary<string, List<PullNode>>();
        templates = new Dictionary<string, GameObject>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform group = transform.GetChild(i);
            hash.Add(group.name, new List<PullNode>());
            // Dictionary.Add throws if two groups share a name, and a group with no children fails
            // at GetChild(0); the template itself is never handed out.
            templates.Add(group.name, group.GetChild(0).gameObject);
            for (int j = 1; j < group.childCount; j++)
            {
                hash[group.name].Add(new PullNode() { obj = group.GetChild(j).gameObject });
            }
        }
    }
    public GameObject Pop(string key)
    {
        // An unknown key throws KeyNotFoundException from the dictionary indexer.
        PullNode node = hash[key].Find(x => !x.active);
        if (node == null)
        {
            node = Extend(key);
        }
        Rigidbody rigid = node.obj.GetComponent<Rigidbody>();
        if (rigid)
        {
            // A popped object with a Rigidbody always starts non-kinematic.
            rigid.isKinematic = false;
        }
        node.active = true;
        node.obj.SetActive(true);
        return node.obj;
    }
    public void Return(GameObject obj, string key)
    {
        PullNode node = hash[key].Find(x => x.obj == obj);
        node.active = false;
        node.obj.SetActive(false);
    }
    public void Return(GameObject obj)
    {
        // Searches every group for the object; First throws if the object belongs to none.
        string key = hash.First(x => x.Value.Find(y => y.obj == obj) != null).Key;

        Return(obj, key);
    }
    private PullNode Extend(string key)
    {

        GameObject lobj = Instantiate(templates[key]);
        // Clones are parented to the template's group, so they stay under the pool.
        lobj.transform.SetParent(templates[key].transform.parent);

        PullNode node = new PullNode();
        node.obj = lobj;

        hash[key].Add(node);
        return node;
    }
}

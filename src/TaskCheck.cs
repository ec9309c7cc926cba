/*
 * A task counter shown as text that closes itself. SetText stores the target and description and
 * shows zero progress. Progress counts single kills, while ProgressExp adds points; once the
 * target is reached, Close plays the "CloseTask" animation and destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskCheck : MonoBehaviour
{
    public Animator anim;
    public Text task;

    Image img;
    int current;
    int total;
    string description;

    public float Alpha
    {
        // Fades the Image and the text together by setting only their alpha; the Image is fetched
        // lazily on first use.
        set
        {
            if(img == null)
            {
                img = GetComponent<Image>();
            }
            Color c = img.color;
            Color cT = task.color;
            c.a = value;
            cT.a = value;
            img.color = c;
            task.color = cT;
        }
    }

    public void SetText(int totalCheks, string descriptionChecks)
    {
        total = totalCheks;
        description = descriptionChecks;
        task.text = string.Format("({0}/{1}) {2} preys", 0, total, description);
    }

    public void Progress()
    {
        current++;
        task.text = string.Format("({0}/{1}) {2} preys", current, total, description);
        // Closes only on an exact match, since each call adds exactly one.
        if(current == total)
        {
            Close();
        }
    }  
    
    public void ProgressExp(int exp)
    {
        current+= exp;
        // Only the counts are shown here; the description argument is not used by this format.
        task.text = string.Format("({0}/{1}) ", current, total, description);
        // Points can overshoot the target, hence the greater-or-equal check.
        if(current >= total)
        {
            Close();
        }
    }

    void Close()
    {
        anim.Play("CloseTask");
        // The one-second delay lets the close animation play before removal.
        Destroy(gameObject, 1);
    }
}

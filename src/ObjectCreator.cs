using UnityEngine;

public class ObjectCreator : MonoBehaviour
{




    /// <summary>
    /// Only direct children are searched, by the prefab's name.
    /// </summary>
    public static GameObject createGameObject(GameObject prefObj, Transform parent)
    {

        Transform existingObj = parent.Find(prefObj.name);

        if (existingObj == null)//works only in first time only and creates a prefab
        {

            GameObject gObject = GameObject.Instantiate(prefObj, parent);

            // Renaming drops Unity's "(Clone)" suffix. Without it, later Find calls would miss
            // this instance and create duplicates.
            gObject.name = prefObj.name;

            return gObject;

        }
        else//returns instatiated objects game object in other times.
        {
            return existingObj.gameObject;
        }


    }

    public static Transform getExistingObj(GameObject prefObj, Transform parent)//returns the existing child, or null if it does not exist.
    {


        return parent.Find(prefObj.name);



    }

    public static void findAndDestroyObj(GameObject prefObj, Transform parent)
    {

        Transform existingObj = parent.Find(prefObj.name);

        if (existingObj == null)
        {
            return;
        }
        else
        {
            // Destruction is deferred to the end of the frame, so a Find in the same frame still
            // returns this child.
            DestroyObject(existingObj.gameObject);
        }

    }
}

/*
 * Static helpers that return a random element chosen with Random.Range; the deletion variant also
 * removes it, and both throw on an empty collection.
 */
using UnityEngine;

public class _DrawElements : MonoBehaviour {

    public static T _DrawElement<T>(T[] array) {
        int i = Random.Range(0, array.Length);
        return array[i];
    }

    public static T _DrawElementWithDeletion<T>(System.Collections.Generic.List<T> myList) {
        int i = Random.Range(0, myList.Count);
        var result = myList[i];
        myList.RemoveAt(i);
        return result;
    }
}

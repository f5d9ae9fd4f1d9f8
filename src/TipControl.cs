using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class TipControl : TSingleton<TipControl>
{
    /// <summary>
    /// Spawns count copies of prefab, 0.05 s apart, each shifted up to ±100 x and ±90 y from selfPos,
    /// drops 0.1 units, then flies and shrinks to targetPos and is destroyed on arrival.
    /// </summary>
    public IEnumerator CreateObjectToMove(GameObject prefab,Transform parent, int count,Transform targetPos,Transform selfPos)
    {
        float offsetX = 0;
        float offsetY = 0;
        float flyTime = 0.8f;
        for (int i = 0; i < count; i++)
        {
            offsetX = UnityEngine.Random.Range(-100, 100);
            offsetY =  UnityEngine.Random.Range(-90, 90);
            GameObject go = Instantiate(prefab, parent);
            go.transform.position = selfPos.position;
            go.transform.localPosition = new Vector3(go.transform.localPosition.x + offsetX, go.transform.localPosition.y + offsetY, 0);
            go.transform.DOMoveY(go.transform.position.y - 0.1f, 0.3f).OnComplete(() =>
            {
                go.transform.DOScale(0.8f, flyTime);
                go.transform.DOMove(targetPos.position, flyTime).OnComplete(() =>
                {
                    // The harvest sound plays once for each copy that arrives.
                    Utils.PlayAudio(this, AudioEnum.果实收获);
                    Destroy(go);
                });
            });

            yield return new WaitForSeconds(0.05f);
        }
    }
}

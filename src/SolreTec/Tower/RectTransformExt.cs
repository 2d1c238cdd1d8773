/*
 * Extension methods that read and move a RectTransform's pivot in world space;
 * SetPivotInWorldSpace shifts the position by the same amount, so the rect stays where it is on
 * screen.
 */
using UnityEngine;

namespace SolreTec.Tower
{
    public static class RectTransformExt
    {
        public static Vector3 GetPivotInWorldSpace(this RectTransform source)
        {
            var scaledPivot = new Vector2(
                source.rect.xMin + source.pivot.x * source.rect.width,
                source.rect.yMin + source.pivot.y * source.rect.height);

            var worldPivot = source.TransformPoint(new Vector3(scaledPivot.x, scaledPivot.y, 0));
            
            return worldPivot;
        }
        
        public static void SetPivotInWorldSpace(this RectTransform source, Vector3 pivot)
        {
            pivot = source.InverseTransformPoint(pivot);
            // Needs nonzero width and height. Example: width 100, pivot 0.5 and a point at local x
            // 50 give pivot x 1, and the position moves 50 local units right, converted to world
            // space by TransformVector.
            var relPivot = new Vector2((pivot.x - source.rect.xMin) / source.rect.width, (pivot.y - source.rect.yMin) / source.rect.height);
            var deltaPivot = relPivot - source.pivot;
            deltaPivot.Scale(source.rect.size);
            var worldDeltaPivot = source.TransformVector(deltaPivot);
            Vector3 pos = source.position + worldDeltaPivot;
    
            source.pivot = relPivot;
            source.position = pos;
        }
    }
}

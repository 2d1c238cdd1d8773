 /*
  * Tells pointer input coming from a mouse apart from touch input.
  */
 using UnityEngine;

namespace Rewired.Integration.UnityUI {
    public enum PointerEventType {
        Mouse, Touch
    }
}

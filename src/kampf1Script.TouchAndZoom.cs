/*
 * Turns touch input flags set outside LateUpdate into camera zoom, camera panning and tap actions,
 * and clears each flag once it has been handled. Pinch zoom changes the orthographic size and then
 * calls adjustCameraZoom, which maps that size to a discrete level from 0 to 3 and toggles the
 * zoom buttons. setCameraZoom jumps straight to a fixed level instead. A tap is checked first
 * against the tutorial overlay, then against UI buttons, and then against the scene through
 * prioritized raycasts. The object it hits is dispatched by its tag.
 */
using UnityEngine;

public partial class kampf1Script : MonoBehaviour {
  // kampf1Script
  // Attached to the main camera which is aligned x-forward, -z-right

  public virtual void LateUpdate() {
    // Returning here leaves bZoom, bMove and bTap set, so input that is still pending is applied
    // on the first frame after the menu closes.
    if (inMenu) return;
// Always Check if Zoom-Level is changed

    if (bZoom) {

      // Zoom-Stuff
      if (touchDeltaOld < touchDeltaNew) {
        // Shrinking orthographicSize zooms in when fingers spread. The step scales with ln(size):
        // at 20 and 60 fps, 20*ln(20)/60 ≈ 1.0 per frame.
        currentZoomLevel = currentZoomLevel - Mathf.Log(currentZoomLevel) * Time.deltaTime*20;
        // Pinch zoom is clamped to a size of 10 to 50.
        if (currentZoomLevel < 10) currentZoomLevel = 10;
      } else {
        // Equal finger distances also land here, so a pinch with no change zooms out one step.
        currentZoomLevel = currentZoomLevel + Mathf.Log(currentZoomLevel) * Time.deltaTime*20;
        // Since 50 is below 60, pinching alone can reach cameraZoom 2 at most. Only setCameraZoom
        // reaches level 3.
        if (currentZoomLevel > 50) currentZoomLevel = 50;
      }
      Camera.mainCamera.orthographicSize = currentZoomLevel;
      // Must follow the size change so that the discrete level and the buttons match the new size.
      adjustCameraZoom();

      bZoom = false;
    }


    if (bMove) {
      // GetWorldPositions for 0,0 and Screen.Width/height
      var	p0 = new Vector3();
      var	p1 = new Vector3();
      float dist = 0;
      float ratioWidth = 0;
      float ratioHeight = 0;

      // Casts rays through two opposite screen corners onto the plane to find how many world units
      // one pixel covers. For example, corners landing at x=0 and x=100 on a 1000-pixel-wide
      // screen give 0.1, so a 50-pixel drag moves the camera by 5 units.
      var ray = Camera.main.ScreenPointToRay(new Vector3(0, 0, 0));
      var ray2 = Camera.main.ScreenPointToRay(new Vector3(Screen.width, Screen.height, 0));
      // If either ray misses the plane, the ratios stay 0 and the drag does not move the camera.
      // The clamps below still apply.
      if (plane.Raycast(ray,out dist)) {
        p0 = ray.GetPoint(dist);
        if (plane.Raycast(ray2,out dist)) {
          p1 = ray2.GetPoint(dist);
          ratioWidth = (p1.x-p0.x)/Screen.width;
          ratioHeight = (p1.z-p0.z)/Screen.height;
        }
      }
      var position = transform.position;
      // The delta is subtracted so that the ground follows the finger. Screen x drives world x and
      // screen y drives world z.
      position.x = position.x - (touchDeltaPos.x * ratioWidth);
      position.z = position.z - (touchDeltaPos.y * ratioHeight);

      // check boundaries
      if (gameState.level==3) {
        // Level 3 has its own pan bounds. Every other level shares the bounds in the else branch.
        if (position.x < -62) position.x = -62;
        if (position.x > 167) position.x = 167;
        if (position.z < -164) position.z = -164;
        if (position.z > 128) position.z = 128;
      } else {
        if (position.x < -55) position.x = -55;
        if (position.x > 74) position.x = 74;
        if (position.z < -185) position.z = -185;
        if (position.z > -15) position.z = -15;
      }
      transform.position = position;

      bMove = false;
    }

    if (bTap) {

      // While the tutorial is shown, any tap whose ray through the tutorial's parent camera hits a
      // collider closes it. The tap then ends here.
      if (tutorialMain.active) {
        var camera = tutorialMain.transform.parent.gameObject.camera;
        RaycastHit hit;
        var ray = camera.ScreenPointToRay(new Vector3(touchStartPos.x, touchStartPos.y, 0));

        if(Physics.Raycast (ray, out hit)) {	// Click Anywhere in the dark to exit!
          tutorialMain.SetActiveRecursively(false);
          // show the doc-button
          if (blinkDocButtonCounter > 0) uilayout.setDocButtonVisible(blinkDocButtonIndex,true);
          blinkDocButtonCounter = 0;
          // Cleared here because the return skips the reset at the end of the method.
          bTap = false;
          return;
        }
      }

      // show the doc-button
      if (blinkDocButtonCounter > 0) uilayout.setDocButtonVisible(blinkDocButtonIndex,true);

      // A negative result means no button was under the tap.
      var button = uilayout.checkForClick(touchStartPos);
      if (button >= 0) { // A button was pressed
        processButtons(button);
      }
      else {
        // Taps inside the button strip from the bottom edge up to UIButtonLineY that hit no button
        // are ignored.
        if (!(new Rect(0,0,Screen.width,uilayout.UIButtonLineY).Contains(touchStartPos))) {
          // Not in UI-Button Line
          var ray = Camera.main.ScreenPointToRay(new Vector3(touchStartPos.x, touchStartPos.y, 0));
          // Layermask counts 2^(Layernumber as displayed in editor)

          var layerMask = 8192;  // "Friendly-Units"
          // 8192 is 1<<13 and 256 is 1<<8. The rays try layer 13, then layer 8, then any layer,
          // and the first hit wins.
          var layerMask1 = 256;  // "Selectable"
          GameObject go = null;

          RaycastHit hit;
          float dist;

          if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask)) { // touched on a unit (since we can only touch on Friendly-Unit-Layer)
            go = hit.collider.gameObject;
          }

          if (go == null) {
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask1)) { // touched on a selectable object
              go = hit.collider.gameObject;
            }
          }

          if (go == null) {
            if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {			// normal touch without layermask
              go = hit.collider.gameObject;
              // For the fort we'd like to select the field and not the building
              if (gameState.level==3 && go.tag.StartsWith("Building")) go=null;
            }
          }

          if (go) {

            // Go up in the tree if object is no debris
            if (!go.tag.StartsWith("Debris")) {
              // Climbs to the root so that the tag checks below see the root's tag. Debris keeps
              // the child that was hit.
              while (go.transform.parent) {
                go = go.transform.parent.gameObject;
              }
            }

            // move all units
            if (moveAllUnits) {
              // check for random-build
              if (placeMarker > -1) {
                randomBuild();
              }
              // While moveAllUnits is set, a tap on anything that is hit becomes a move order, and
              // all the tag branches are skipped.
              moveAll(getXPosFromGameObject(go),getYPosFromGameObject(go));
            }

            else if (go.tag.Equals("BuildField")) {
              buildShip(go);
              // Building a ship also unpauses the game.
              gameState.gamePaused = false;

            } else if (go.tag.StartsWith("Friend")) {
              // check for random-build
              if (placeMarker > -1) {
                randomBuild();
              }
              // Tapping the unit that is already selected deselects it.
              if (selectedUnit==go) {
                deselectUnit();
              }
              else {
                selectUnit(go);
              }
            }
            else if (go.tag.StartsWith("Enemy")) {
              // check for random-build
              if (placeMarker > -1) {
                randomBuild();
              }
              checkOutEnemy(go);
            } else if (go.tag.StartsWith("Debris")) {
              // check for random-build
              if (placeMarker > -1) {
                randomBuild();
              }
              checkOutDebris(go);
            }
          }
          else if (plane.Raycast(ray, out dist)) {

            if (placeMarker > -1) {
              randomBuild();
            }

            var pos = ray.GetPoint(dist);
            // The point where the ray meets the plane becomes the cursor position.
            setCursor(pos);
          }
        }
      }
    }
    // Also runs when bTap was false. It is harmless then.
    bTap = false;
  }

  public virtual void adjustCameraZoom() {
    // Sizes below 20 give 0, below 40 give 1, below 60 give 2, and anything else gives 3. For
    // example, a size of 35 gives level 1.
    if (currentZoomLevel<20) cameraZoom = 0;
    else if (currentZoomLevel<40) cameraZoom = 1;
    else if (currentZoomLevel<60) cameraZoom = 2;
    else  cameraZoom = 3;
    gameState.zoomLevel = cameraZoom;

    if (cameraZoom == 0) {
      uilayout.zoomInButton.active = true;
      uilayout.zoomOutButton.active = false;
    }
    else if (cameraZoom == 1) {
      uilayout.zoomInButton.active = true;
      uilayout.zoomOutButton.active = true;
    }
    else if (cameraZoom == 2) {
      // Levels 2 and 3 both hide the zoom-in button.
      uilayout.zoomInButton.active = false;
      uilayout.zoomOutButton.active = true;
    }
    else if (cameraZoom == 3) {
      uilayout.zoomInButton.active = false;
      uilayout.zoomOutButton.active = true;
    }

  }

  public virtual void setCameraZoom(int newZoom,bool withDelta) {

    // Levels outside 0 to 3 are ignored and change nothing.
    if (newZoom<0) return;
    if (newZoom>3) return;

    var delta = 10.0f;    // enlarge
    if (cameraZoom < newZoom) delta *= -1;    // shrink

    if (withDelta == false) delta=0;


    cameraZoom = newZoom;
    gameState.zoomLevel = cameraZoom;

    if (cameraZoom == 0) {
      cameraMove.setDestination(new Vector3(Camera.main.transform.position.x,
        Camera.main.transform.position.y,Camera.main.transform.position.z+delta),10,5);
      // Each branch passes the same size to setDestination that it stores in currentZoomLevel, so
      // later pinches start from that size.
      currentZoomLevel = 10;
      uilayout.zoomInButton.active = true;
      uilayout.zoomOutButton.active = false;
    }
    else if (cameraZoom == 1) {
      cameraMove.setDestination(new Vector3(Camera.main.transform.position.x,
        Camera.main.transform.position.y,Camera.main.transform.position.z+delta),20,5);
      currentZoomLevel = 20;
      uilayout.zoomInButton.active = true;
      uilayout.zoomOutButton.active = true;
    }
    else if (cameraZoom == 2) {
      cameraMove.setDestination(new Vector3(Camera.main.transform.position.x,
        Camera.main.transform.position.y,Camera.main.transform.position.z+delta),50,5);
      currentZoomLevel = 50;
      uilayout.zoomInButton.active = false;
      uilayout.zoomOutButton.active = true;
    }
    else if (cameraZoom == 3) {
      cameraMove.setDestination(new Vector3(Camera.main.transform.position.x,
        Camera.main.transform.position.y,Camera.main.transform.position.z+delta),60,5);
      currentZoomLevel = 60;
      uilayout.zoomInButton.active = false;
      uilayout.zoomOutButton.active = true;
    }

  }
}

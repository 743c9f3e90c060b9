/*
 * Picks a camera preset at start from the game modes and switches presets with a half-second
 * DOTween move and zoom. Panning happens only while the large preset is active. It combines
 * keyboard axes with an on-screen joystick. Each pan writes the position back into cameraBig, so
 * switching back to it returns to where the player left it.
 */
using DG.Tweening;
using UnityEngine;

public class CameraMgr : MonoBehaviour
{
    public static CameraMgr instance;
    public Camera MainCamera;

    public CameraClass cameraNow;
    public CameraClass cameraInit; //5 x 9
    public CameraClass cameraBig; //7 x 10.5
    public CameraClass cameraPVZSmall; //5 x 6.4
    public CameraClass cameraPVZSimSmallAll;

    public Joystick joystick;

    #region 基础
    private void Awake() {
        instance = this;
    }

    private void Start() 
    {
        // PVZ小地图 takes precedence over Sim模拟小地图. All other games use cameraInit.
        if(GameMgr.instance.gameModeList.Contains(GameMode.PVZ小地图)) {
            cameraNow = cameraPVZSmall;
        } else if(GameMgr.instance.gameModeList.Contains(GameMode.Sim模拟小地图)) {
            cameraNow = cameraPVZSimSmallAll;
        } else {
            cameraNow = cameraInit;
        }
        
        MainCamera.transform.position = cameraNow.cameraPos;
        MainCamera.orthographicSize = cameraNow.cameraScale;
    }

    void Update()
    {
        if(cameraNow == cameraBig) {
            CameraMove();
        }
    }

    /// <summary>
    /// Does nothing in PVZ小地图. In Sim模拟小地图 it toggles between the two small Sim presets, and
    /// otherwise between cameraInit and cameraBig.
    /// </summary>
    public void CameraChange() 
    {
        if(!GameMgr.instance.gameModeList.Contains(GameMode.PVZ小地图)) {
            if(GameMgr.instance.gameModeList.Contains(GameMode.Sim模拟小地图)) {
                if(cameraNow == cameraPVZSimSmallAll) {
                    ChangeMoveCamera(cameraPVZSmall);
                } else if(cameraNow == cameraPVZSmall) {
                    ChangeMoveCamera(cameraPVZSimSmallAll);
                }
            } else {
                if(cameraNow == cameraBig) {
                    ChangeMoveCamera(cameraInit);
                } else {
                    ChangeMoveCamera(cameraBig);
                }
            }
        }
    }

    public void ChangeMoveCamera(CameraClass cameraClass) {
        cameraNow = cameraClass;
        // The joystick is shown only for the pannable cameraBig preset.
        joystick.gameObject.SetActive(cameraClass == cameraBig);
        MainCamera.transform.DOMove(cameraClass.cameraPos, 0.5f);
        DOTween.To(()=> MainCamera.orthographicSize, x=> MainCamera.orthographicSize = x, cameraClass.cameraScale, 0.5f);
    }

    #endregion

    #region 移动相机
    public void CameraMove() {
        joystick.gameObject.SetActive(true);

        // Input is scaled to 10 units per second at full deflection. Keyboard and joystick values
        // add.
        float x = (Input.GetAxis("Horizontal") + joystick.Horizontal) * 10 * Time.deltaTime;

        // An axis moves only while the camera has not yet passed the bound it is heading toward.
        if(MainCamera.transform.position.x >= cameraNow.cameraMoveBoundaryX.x && x < 0) {
            MainCamera.transform.position += new Vector3(x, 0, 0);
            ChangeMainCameraPos();
        } else if(MainCamera.transform.position.x <= cameraNow.cameraMoveBoundaryX.y && x > 0) {
            MainCamera.transform.position += new Vector3(x, 0, 0);
            ChangeMainCameraPos();
        }
        
        float y = (Input.GetAxis("Vertical") + joystick.Vertical) * 10 * Time.deltaTime;

        if(MainCamera.transform.position.y >= cameraNow.cameraMoveBoundaryY.x && y < 0) {
            MainCamera.transform.position += new Vector3(0, y, 0);
            ChangeMainCameraPos();
        } else if(MainCamera.transform.position.y <= cameraNow.cameraMoveBoundaryY.y && y > 0) {
            MainCamera.transform.position += new Vector3(0, y, 0);
            ChangeMainCameraPos();
        }
    }

    public void ChangeMainCameraPos() {
        cameraBig.cameraPos = MainCamera.transform.position;
    }
    #endregion
}

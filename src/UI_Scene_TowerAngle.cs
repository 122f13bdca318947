/*
 * Direction picker for placing a tower. Each direction button rotates the AngleSetter object
 * relative to the main camera's yaw. OK builds the laser beam tower at the manager's target index,
 * destroys this movie, restores default input and deactivates the angle object.
 */
using UnityEngine;

using Scaleform.GFx;
public class UI_Scene_TowerAngle : Movie
{
    private enum ANGLE
    {
        NORTH = 0,
        EAST = 1,
        SOUTH = 2,
        WEST = 3,
    }

    public UI_Scene_TowerAngle(Scaleform.SFManager sfmgr, Scaleform.SFMovieCreationParams cp) : base(sfmgr, cp)
    {
    }

    public void onNorthClicked()
    {
        TowerSetAngle(ANGLE.NORTH);
    }
    public void onSouthClicked()
    {
        TowerSetAngle(ANGLE.SOUTH);
    }
    public void onWestClicked()
    {
        TowerSetAngle(ANGLE.WEST);
    }
    public void onEastClicked()
    {
        TowerSetAngle(ANGLE.EAST);
    }
    public void onOKClicked()
    {
        // The setter is obtained before the movie is destroyed and is deactivated only after the
        // tower is built.
        AngleSetter angleSetter = AngleSetter.CreateAngleSetter();

        TowerConstructionManager towerConstructionManager = GameAssetManagers.GetInstance.towerConstructionManager;
        towerConstructionManager.BuildLaserBeamTower(towerConstructionManager.targetBuildTowerIndex);
        sfMgr.DestroyMovie(this);
        GameAssetManagers.GetInstance.ingameUI.ChangeInputMethod(IngameUI.eINPUTMETHOD.DEFAULT);
        angleSetter.DeActivateAngleObject();
    }

    private void TowerSetAngle(ANGLE angle)
    {
        float cameraAngle = Camera.main.transform.rotation.eulerAngles.y;
        AngleSetter angleSetter = AngleSetter.CreateAngleSetter();
        // Adds 90° per enum step to the camera's yaw. For example, yaw 30 with WEST (3) gives 300.
        angleSetter.RotateAngleObject(cameraAngle + 90 * (int)angle);
    }
}

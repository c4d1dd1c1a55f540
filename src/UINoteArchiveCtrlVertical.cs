/*
 * Shows a boyfriend's intro and a grid of archive entries. The grid starts with a country entry
 * built locally, followed by the archives from BoyFriendArchiveDB. Each entry shows its name and
 * this boyfriend's value, and is flagged by whether its id is in the id list passed to
 * ShowArchives.
 */
using UnityEngine;
using System.Collections.Generic;

public class UINoteArchiveCtrlVertical : MonoBehaviour
{
    [SerializeField]
    private UILabel introLabel;
    [SerializeField]
    private UIGrid layoutGrid;
    [SerializeField]
    private UI_ArchiveItem archivePrefab;

    private BoyFriendData staticInfo;
    private GridShowInfo<UI_ArchiveItem, BoyFriendArchive> gridInfo;
    private List<int> archiveIds;

    private void _InitArchive()
    {
        if (gridInfo == null)
        {
            gridInfo = new GridShowInfo<UI_ArchiveItem, BoyFriendArchive>(archivePrefab, layoutGrid);
            gridInfo.InitCallback = _SetArchiveState;
        }
    }

    private void _SetArchiveState(UI_ArchiveItem ctrl, BoyFriendArchive archive)
    {
        if (!GlobalFunc.CheckField("UINoteArchiveCtrlVertical._SetArchiveState",
            ctrl, archive, BoyFriendArchiveDB.Instance, staticInfo))
        {
            return;
        }
        // The locally built country entry leaves ArchiveId at its default of 0. It always shows
        // staticInfo.Country and is always flagged true.
        if (archive.ArchiveId == 0)
        {
            ctrl.InitArchive(archive.ArchiveName, staticInfo.Country, true);
        }
        else
        {
            // ArchiveInfos is indexed by boyfriend id minus one, so id 3 reads ArchiveInfos[2].
            // Entries whose array is too short for that id are left uninitialized.
            if (staticInfo.Id - 1 < archive.ArchiveInfos.Length)
            {
                ctrl.InitArchive(archive.ArchiveName, archive.ArchiveInfos[staticInfo.Id - 1], archiveIds.Contains(archive.ArchiveId));
            }
        }
    }

    public void ShowArchives(BoyFriendData staticData, List<int> archives)
    {
        staticInfo = staticData;
        archiveIds = archives;
        if (GlobalFunc.CheckField("UINoteArchiveCtrlVertical.ShowArchives", BoyFriendArchiveDB.Instance, staticInfo, archives))
        {
            _InitArchive();
            introLabel.text = staticData.Intro;
            // Placed first in the list so that the country entry heads the grid.
            BoyFriendArchive countryArchive = new BoyFriendArchive(){
                ArchiveName = GameConstDB.Instance.GetConstByKey("ArchiveCountryName")
            };
            List<BoyFriendArchive> archiveList = new List<BoyFriendArchive>(){
                countryArchive
            };
            archiveList.AddRange(BoyFriendArchiveDB.Instance.ArchiveInfos);
            UI_CommonLogic.ShowScrollGrid(gridInfo, archiveList);
            gameObject.SetActive(true);
        }
    }
}

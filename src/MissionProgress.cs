/*
 * Serializable record of mission progress: the current and next story stage, plus a list of event
 * stages. Each Stage holds ids, a clear value and open and close dates as ints. The three-argument
 * constructor sets both dates to 0, and only a clear value of exactly 1 counts as cleared.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MissionProgress
{
    [Serializable]
    public class Stage
    {
        public int stageId;

        public uint missionId;

        public int clear;

        public int openDate;

        public int closeDate;

        public Stage()
        {
        }

        public Stage(int _stageId, uint _missionId, int _clear)
        {
            this.stageId = _stageId;
            this.missionId = _missionId;
            this.clear = _clear;
            this.openDate = 0;
            this.closeDate = 0;
        }

        public Stage(int _stageId, uint _missionId, int _clear, int _openDate, int _closeDate)
        {
            this.stageId = _stageId;
            this.missionId = _missionId;
            this.clear = _clear;
            this.openDate = _openDate;
            this.closeDate = _closeDate;
        }

        public bool IsClear()
        {
            return this.clear == 1;
        }
    }

    public MissionProgress.Stage storyMissionCurrent;

    public MissionProgress.Stage storyMissionNext;

    public List<MissionProgress.Stage> eventMission = new List<MissionProgress.Stage>();
}

/*
 * Exploration gear in a quest team room, held by at most one explorer; binding refreshes the
 * room's suit count, while unbinding only clears the holder.
 */
using UnityEngine;

public class AIExplorationEquipment: AIInstrument
{
    private AIExplore m_meister;
    public AIExplore M_meister => m_meister;
    
    public override bool IsPeople => m_meister != null;
    
    public bool IsHavePeople => m_meister != null;

    //绑定
    public void SetMeister(AIHuman _ai)
    {
        // A human that is not an explorer becomes null here, leaving the gear unbound.
        var person = _ai as AIExplore;
        m_meister = person;
        (room as QuestTeamRoom).RefreshExploreSuitNumber();
    }
    
    //解绑
    public void RemoveMeister()
    {
        m_meister = null;
    }
}

/*
 * Turns a broadcast type into a main-UI new-message event: the enum's integer value picks a
 * Boardcast row, whose icon and Iptnum travel with the text.
 */
using static EventProp;
using UnityEngine;

public class BoardcastManager
{
    private static BoardcastManager inst;
    public static BoardcastManager Inst
    {
        get
        {
            if (inst == null)
                inst = new BoardcastManager();
            return inst;
        }
    }
    public void Boarding(BoardCastEnum _type, string _insertStr = "")
    {
        Boardcast _bc = BoardcastReader.Lookup((int)_type);
        // A nonzero Text id is a localized format string with _insertStr filling {0}; a zero id
        // sends _insertStr unchanged.
        if (_bc.Text != 0)
        {
            GlobalNotifier.Notify(EventProp.UIMainNewMessageEvent.Name,
                new EventProp.UIMainNewMessageEvent(string.Format(UIMainProp.Inst.GetLanguage(_bc.Text), _insertStr), _bc.Icon, _bc.Iptnum));
            DebugGame.Log("check BoardcastManager " + string.Format(UIMainProp.Inst.GetLanguage(_bc.Text), _insertStr));
        }
        else
        {
            GlobalNotifier.Notify(EventProp.UIMainNewMessageEvent.Name, new EventProp.UIMainNewMessageEvent(_insertStr, _bc.Icon, _bc.Iptnum));
        }

    }
}

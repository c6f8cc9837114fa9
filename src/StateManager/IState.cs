/// <summary>
/// Base for StateManager states; each hook defaults to doing nothing.
/// </summary>
public abstract class IState
{
    public virtual void OnEnter()
    { }

    public virtual void OnExit()
    { }

    public virtual void OnFixedUpdate()
    { }

}

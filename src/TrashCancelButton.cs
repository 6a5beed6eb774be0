/// <summary>
/// Runs the base cancel firing, then logs a "Cancel" trash telemetry event.
/// </summary>
public class TrashCancelButton : CancelButton
{

    public override void OnButtonFire()
    {
        base.OnButtonFire();

        Telemetry.InGameTrash_Button("Cancel");
    }
}

/// <summary>
/// Runs the base CancelButton firing, then logs a "Success" trash telemetry event.
/// </summary>
public class TrashConfirmButton : CancelButton
{
    public override void OnButtonFire()
    {
        base.OnButtonFire();

        Telemetry.InGameTrash_Button("Success");
    }
}

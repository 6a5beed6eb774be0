/*
 * Returns to the main menu when a click notification arrives, passing 0 under the main menu's
 * payoff parameter.
 */
using System.Collections.Generic;

public class PayoffView : View {
    public PayoffView() {
    }

    public override void OnNotify(ISubject subject, object args) {
        base.OnNotify(subject, args);

        // Only CLICKED button states trigger navigation; any other args are handled by the base
        // class alone.
        if (args is ButtonComponent.ButtonState)
        {
            ButtonComponent.ButtonState state = (ButtonComponent.ButtonState)(args);
            if (state == ButtonComponent.ButtonState.CLICKED)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add(MainMenuView.PAYOFF_PARAM, 0);
                FlowManager.Instance.TriggerAction(GameConstants.FLOW_ACTION_GO_TO_MAIN_MENU, dic, null);
            }
        }
    }
}

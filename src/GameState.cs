/// <summary>
/// A state machine: m_State is the current state and Content[state].ST the step within it.
/// </summary>
public class GameState {
	public class StateContent {
		public int ST;

		public void AddST() {
			ST++;
		}

		public void Reset() {
			ST = 0;
		}
	}

	public int m_State;
	public StateContent[] Content = new StateContent[0];

	public void InitState(int count) {
		Content = new StateContent[count];
		for (int i = 0; i < count; i++) {
			Content[i] = new StateContent();
		}
	}

	public void SetState(int state) {
		SetState(state, 0);
	}

	public void SetState(int state, int st) {
		m_State = state;
		Content[state].ST = st;
	}
}

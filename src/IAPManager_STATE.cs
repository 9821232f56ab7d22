/// <summary>
/// Where IAPManager stands with the store.
/// </summary>
public enum IAPManager_STATE {
	none = 0,
	init_start,
	init_ok,
	init_fail,
	init_none,
	buy_start,
	buy_ok,
	buy_fail,
	buy_fail_no_pproduct
}

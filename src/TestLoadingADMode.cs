/// <summary>
/// GlobalSetting.TestLoadingAD: none lets LoadingAD decide; the others force one branch.
/// </summary>
public enum TestLoadingADMode {
	none = 0,
	test_no_ad,
	test_skip_ad,
	test_none_skip_ad
}

// The tests share static state (GUISettingss, Recorder.Instance, the engine stand-in's world): one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

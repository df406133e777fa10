using Xunit;

// 游戏的单例是静态的：测试不并行
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What the rolling averages share: a ring buffer of the last PoolSize values and their average.
/// </summary>
public interface RollingAverage<T>
{
	T Average { get; }
	T Total { get; }
	int PoolSize { get; }
	void Initialize(int poolSize);
	void Initialize(int poolSize, T initialValue);
	void Clear(T clearValue);
	T Add(T value);
}

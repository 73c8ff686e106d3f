/// <summary>
/// Something that is set up once by Init and reports through inilized whether setup has finished.
/// </summary>
public interface IInitializable {
	bool inilized { get; }
	void Init();
}

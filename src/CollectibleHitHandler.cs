/// <summary>
/// Signature for handlers told which Driver hit the sender, matching CheckPoint's checkpoint
/// handler.
/// </summary>
public delegate void CollectibleHitHandler(object sender, Driver driver);

 
 /// <summary>
 /// A closed set of named physics layer constants. Each instance pairs a layer index (8, 9 or 10)
 /// with its name, read through Value and ToString, and the private constructor stops new instances
 /// being made.
 /// </summary>
 public sealed class GameLayers {
    public static readonly GameLayers Unit = new GameLayers(8, "Unit");
    public static readonly GameLayers Wall = new GameLayers(9, "Wall");
    public static readonly GameLayers Collectible = new GameLayers(10, "Collectible");

    readonly string name;
    readonly int value;

    GameLayers(int value, string name)
     {
         this.name = name;
         this.value = value;
     }

	public int Value {
		get {
			return value;
		}
	}

    public override string ToString()
     {
         return name;
     }
 }

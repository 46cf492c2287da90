/// <summary>
/// A marker type: it declares no members, so any class may implement it.
/// </summary>
public interface IGGMarble {
}

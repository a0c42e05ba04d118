/// <summary>
/// Index of the model in SelectESModelTypeBehaviour.ModelObjSet: 0 the girl, 1 the boy.
/// </summary>
public enum ESModelType
{
    Female,
    Male
}

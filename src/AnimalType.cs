/// <summary>
/// Kind of a pasture animal (SimAnimal.animalType); no value is read yet.
/// </summary>
[System.Serializable]
public enum AnimalType
{
}

using Xunit;

public class PropertiesTests
{
	[Fact]
	public void ApplyAddsValuesWithinZeroAndMax()
	{
		Properties animal = new Properties { weight = 9, furcare = 1, activity = 5, attitude = 0, health = 10 };
		animal.Apply(new Properties { weight = 3, furcare = -4, activity = 2, attitude = 1, health = 0, animalType = AnimalType.Cat });

		Assert.Equal(new[] { 10, 0, 7, 1, 10 }, new[] { animal.weight, animal.furcare, animal.activity, animal.attitude, animal.health });
		Assert.Equal(AnimalType.Hamster, animal.animalType);
	}
}

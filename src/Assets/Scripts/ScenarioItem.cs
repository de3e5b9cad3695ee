/*
 * Describes one object placed in a scenario: its car type or object, where it spawns, its lane and
 * speed, and its cone, slalom and audio settings.
 */
using UnityEngine;
[System.Serializable]
public class ScenarioItem {
	/// <summary>
	/// Copies each argument into its same-named field; the parameters list useAudio before
	/// disableSlalom, the reverse of the field order.
	/// </summary>
	public ScenarioItem(CarType _carType, GameObject _gameObj, float _spawnDistance, int _laneIndex, float _laneOffset, Vector3 _carRotation, bool _allowLaneChange, bool _useLaneSpeed, float _speed, float _destroyCarZ, GameConeType _coneType, ConeOrientation _coneOrientation, float _slalomValue, bool _useAudio, bool _disableSlalom) {
		carType = _carType;
		gameObj = _gameObj;
		spawnDistance = _spawnDistance;
		laneIndex = _laneIndex;
		laneOffset = _laneOffset;
		carRotation = _carRotation;
		allowLaneChange = _allowLaneChange;
		useLaneSpeed = _useLaneSpeed;
		speed = _speed;
		destroyCarZ = _destroyCarZ;
		coneType = _coneType;
		coneOrientation = _coneOrientation;
		slalomValue = _slalomValue;
		useAudio = _useAudio;
		disableSlalom = _disableSlalom;
	}
	public CarType carType;
	public GameObject gameObj;
	public float spawnDistance;
	public int laneIndex;
	public float laneOffset;
	public Vector3 carRotation;
	public bool allowLaneChange;
	public bool useLaneSpeed;
	/// <summary>
	/// The constructor overwrites this default of 20 with _speed.
	/// </summary>
	public float speed = 20;
	public float destroyCarZ;
	public GameConeType coneType;
	public ConeOrientation coneOrientation;
	public float slalomValue;
	public bool disableSlalom;
	public bool useAudio;
}

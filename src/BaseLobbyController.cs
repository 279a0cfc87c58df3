/*
 * Lobby base that holds the current UserModel, which only subclasses can set, and starts the
 * inherited connection checks.
 */
using Valralix.Models;
using Reusable.Models;
using UnityEngine;
using Utilities;

public abstract class BaseLobbyController : BaseGameController, IUserModel
{
	public UserModel UserModel { get; private set; }
  
	protected void SetUserModel(UserModel model)
	{
		UserModel = model;
	}

	protected void LobbyCheckConnection()
	{
		StartCheckConnection();
	}
}

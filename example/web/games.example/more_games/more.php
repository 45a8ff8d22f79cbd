[
 {"id": "11", "name": "Kazı Kazan", "icon": "http://games.example/more_games/icons/11.png", "android": "http://games.example/android/11"},
 {"id": "12", "name": "Balık Avı", "icon": "http://games.example/more_games/icons/12.png", "android": "http://games.example/android/12"},
 {"id": "13", "name": "Şirin Çiftlik", "icon": "http://games.example/more_games/icons/13.png", "android": "http://games.example/android/13"}
]

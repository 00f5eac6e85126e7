{
  "color": {
    "cfColor": "#FFFFFF",
    "ctColor": "#CCCCCC",
    "gColor": "#FFFFFF",
    "rcColor": "#FF8A00",
    "tColor": "#FFFFFF",
    "sColor": "#FFFFFF",
    "ncColor": "#CCCCCC",
    "nfColor": "#FFFFFF",
    "nnColor": "#FF8A00",
    "scColor": "#CCCCCC",
    "sfColor": "#FFFFFF",
    "sbColor": "#2B2B2B",
    "ycColor": "#FFFFFF",
    "scroll": "#555555",
    "volumeF": "#FF8A00",
    "volumeB": "#555555"
  },
  "category": {
    "data": [
      {
        "name": "액션",
        "isShow": true,
        "icon": "cat_action",
        "iconPress": "cat_action_pre"
      },
      {
        "name": "RPG",
        "isShow": true,
        "icon": "cat_rpg",
        "iconPress": "cat_rpg_pre"
      },
      {
        "name": "캐주얼",
        "isShow": true
      },
      {
        "name": "기타",
        "isShow": true
      },
      {
        "name": "메신저",
        "isShow": false
      },
      {
        "name": "문서",
        "isShow": false
      },
      {
        "name": "TV 보기",
        "isShow": false
      }
    ]
  },
  "platform": {
    "data": [
      {
        "name": "PC",
        "logo": "pc",
        "checked": false
      },
      {
        "name": "스팀",
        "logo": "steam",
        "checked": false
      },
      {
        "name": "모바일",
        "logo": "mobile",
        "checked": false
      }
    ]
  },
  "publisher": {
    "data": [
      {
        "name": "샘플 스튜디오",
        "isShow": true
      },
      {
        "name": "예제 게임즈",
        "isShow": true
      },
      {
        "name": "Microsoft",
        "isShow": true
      }
    ]
  },
  "notice": {
    "data": [
      "런처에 오신 것을 환영합니다.",
      "공지사항은 설정의 공지 탭에서 바꿀 수 있습니다.",
      "테마와 색상은 설정의 꾸미기 탭에서 바꿀 수 있습니다."
    ]
  },
  "quickMenu": {
    "data": [
      {
        "src": "menu_home.png",
        "name": "홈페이지",
        "type": "link",
        "target": "https://www.example.com/"
      },
      {
        "src": "menu_folder.png",
        "name": "공용 문서",
        "type": "file",
        "target": "C:\\Users\\Public\\Documents"
      },
      {
        "src": "menu_control.png",
        "name": "제어판",
        "type": "cmd",
        "target": "control"
      }
    ]
  },
  "theme": {
    "full": {
      "name": "기본형",
      "data": [
        "기본"
      ]
    },
    "bottom": {
      "name": "하단형",
      "data": [
        "기본"
      ]
    }
  },
  "customGame": {}
}